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
            get { return _sharedMaterial != null ? _sharedMaterial : (_sharedMaterial = new Material()); }
            set { _sharedMaterial = value; }
        }

        public void GetPropertyBlock(MaterialPropertyBlock properties)
        {
            properties.Floats.Clear();
            foreach (KeyValuePair<string, float> pair in _blockFloats)
            {
                properties.Floats[pair.Key] = pair.Value;
            }
            properties.Colors.Clear();
            foreach (KeyValuePair<string, Color> pair in _blockColors)
            {
                properties.Colors[pair.Key] = pair.Value;
            }
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            _blockFloats.Clear();
            foreach (KeyValuePair<string, float> pair in properties.Floats)
            {
                _blockFloats[pair.Key] = pair.Value;
            }
            _blockColors.Clear();
            foreach (KeyValuePair<string, Color> pair in properties.Colors)
            {
                _blockColors[pair.Key] = pair.Value;
            }
        }
    }
}
