// Stand-in for the Unity engine (UnityEngine.UI): shadow and outline text effects (colour held)
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Shadow : UIBehaviour
    {
        [SerializeField]
        private Color _effectColor = new Color(0f, 0f, 0f, 0.5f);

        public Color effectColor { get { return _effectColor; } set { _effectColor = value; } }
    }

    public class Outline : Shadow
    {
    }
}
