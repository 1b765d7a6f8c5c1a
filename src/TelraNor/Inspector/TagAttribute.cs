using UnityEngine;

namespace TelraNor.Inspector
{
    /// <summary>
    /// Editor only: draws a string field as a tag picker.
    /// </summary>
    public class TagAttribute : PropertyAttribute
    {
    }
}
