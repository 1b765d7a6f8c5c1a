// Stand-in for the Unity engine (UnityEngine.UI): scroll view (holds its flags and scroll position)
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        [SerializeField]
        private bool _horizontal = true;

        [SerializeField]
        private bool _vertical = true;

        private float _horizontalNormalizedPosition;
        private float _verticalNormalizedPosition;

        public bool horizontal { get { return _horizontal; } set { _horizontal = value; } }
        public bool vertical { get { return _vertical; } set { _vertical = value; } }

        /// <summary>
        /// Only stored, clamped to 0–1; unlike Unity, setting it moves no content.
        /// </summary>
        public float horizontalNormalizedPosition
        {
            get { return _horizontalNormalizedPosition; }
            set { _horizontalNormalizedPosition = Mathf.Clamp01(value); }
        }

        public float verticalNormalizedPosition
        {
            get { return _verticalNormalizedPosition; }
            set { _verticalNormalizedPosition = Mathf.Clamp01(value); }
        }
    }
}
