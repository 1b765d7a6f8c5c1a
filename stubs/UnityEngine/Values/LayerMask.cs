// Stand-in for the Unity engine (UnityEngine): layer mask and the project's layer table
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        /// <summary>
        /// A fixed table, whereas Unity reads layer names from the project's settings.
        /// </summary>
        private static readonly string[] _names =
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "Player", "Enemy", "Obstacle", "LOS", "ObstacleHitBox"
        };

        private int _mask;

        public int value { get { return _mask; } set { _mask = value; } }

        public static int NameToLayer(string layerName)
        {
            return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(_names, layerName);
        }

        public static implicit operator int(LayerMask mask) { return mask._mask; }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask._mask = intVal;
            return mask;
        }
    }
}
