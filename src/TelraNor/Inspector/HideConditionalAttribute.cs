using UnityEngine;

namespace TelraNor.Inspector
{
    /// <summary>
    /// Editor only: shows the field while the named bool field equals the given value.
    /// </summary>
    public class HideConditionalAttribute : PropertyAttribute
    {
        public HideConditionalAttribute(string conditionalField, bool value)
        {
        }
    }
}
