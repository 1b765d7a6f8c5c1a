using UnityEngine;

namespace TelraNor.Inspector
{
    /// <summary>
    /// Editor only: draws the field on a coloured background.
    /// </summary>
    public class BackgroundAttribute : PropertyAttribute
    {
        public BackgroundAttribute(ColorEnum color)
        {
        }
    }
}
