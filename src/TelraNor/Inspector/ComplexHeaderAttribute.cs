using UnityEngine;

namespace TelraNor.Inspector
{
    /// <summary>
    /// Editor only: a styled header above the field.
    /// </summary>
    public class ComplexHeaderAttribute : PropertyAttribute
    {
        public ComplexHeaderAttribute(string text, Style style, Alignment alignment, ColorEnum textColor, ColorEnum backgroundColor)
        {
        }
    }
}
