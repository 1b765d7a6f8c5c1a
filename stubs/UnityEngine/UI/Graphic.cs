// Stand-in for the Unity engine (UnityEngine.UI): base of the drawn UI elements (values only)
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        private static Material _defaultMaterial;

        [SerializeField]
        private Color _color = Color.white;

        [SerializeField]
        private bool _raycastTarget = true;

        [SerializeField]
        private Material _material;

        public Color color { get { return _color; } set { _color = value; } }
        public bool raycastTarget { get { return _raycastTarget; } set { _raycastTarget = value; } }

        /// <summary>Without a material of its own the element uses the shared default UI material.</summary>
        public Material material
        {
            get
            {
                if (_material != null)
                {
                    return _material;
                }
                if (_defaultMaterial == null)
                {
                    _defaultMaterial = new Material();
                }
                return _defaultMaterial;
            }
            set { _material = value; }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }
}
