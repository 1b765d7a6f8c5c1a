// Stand-in for the Unity engine (UnityEngine): renderer (values only, nothing is drawn)
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField]
        private bool _enabled = true;

        [SerializeField]
        private Material _sharedMaterial;

        private readonly Dictionary<string, float> _blockFloats = new Dictionary<string, float>();
        private readonly Dictionary<string, Color> _blockColors = new Dictionary<string, Color>();

        public bool enabled { get { return _enabled; } set { _enabled = value; } }

        public Material sharedMaterial
        {
            // With no material set, this stub makes and keeps a new Material, where Unity returns
            // null.
            get { return _sharedMaterial != null ? _sharedMaterial : (_sharedMaterial = new Material()); }
            set { _sharedMaterial = value; }
        }

        public void GetPropertyBlock(MaterialPropertyBlock properties)
        {
            Copy(_blockFloats, properties.Floats);
            Copy(_blockColors, properties.Colors);
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            Copy(properties.Floats, _blockFloats);
            Copy(properties.Colors, _blockColors);
        }

        private static void Copy<T>(Dictionary<string, T> from, Dictionary<string, T> to)
        {
            to.Clear();
            foreach (KeyValuePair<string, T> pair in from)
            {
                to[pair.Key] = pair.Value;
            }
        }
    }
}
