using UnityEngine;

namespace TelraNor.Inspector
{
    /// <summary>
    /// Editor only: shows help text above the field.
    /// </summary>
    public class CommentAttribute : PropertyAttribute
    {
        public CommentAttribute(string text)
        {
        }
    }
}
