using UnityEngine;

namespace TelraNor.Inspector
{
    /// <summary>
    /// Editor only: draws an int field as a layer picker.
    /// </summary>
    public class LayerAttribute : PropertyAttribute
    {
    }
}
