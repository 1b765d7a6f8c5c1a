// Stand-in for the Unity engine (UnityEngine): sprite renderer (values only)
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        [SerializeField]
        private Sprite _sprite;

        public Sprite sprite { get { return _sprite; } set { _sprite = value; } }
    }
}
