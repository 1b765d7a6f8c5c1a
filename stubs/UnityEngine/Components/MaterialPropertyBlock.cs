// Stand-in for the Unity engine (UnityEngine): per-renderer shader values
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps only float and color values by name; Unity's block also holds vectors, textures and
    /// matrices.
    /// </summary>
    public sealed class MaterialPropertyBlock
    {
        internal readonly Dictionary<string, float> Floats = new Dictionary<string, float>();
        internal readonly Dictionary<string, Color> Colors = new Dictionary<string, Color>();

        public void SetFloat(string name, float value)
        {
            Floats[name] = value;
        }

        public void SetColor(string name, Color value)
        {
            Colors[name] = value;
        }
    }
}
