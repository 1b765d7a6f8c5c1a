// Stand-in for the Unity engine (UnityEngine): box-shaped 2D collider (axis-aligned here)
namespace UnityEngine
{
    public class BoxCollider2D : Collider2D
    {
        [SerializeField]
        private Vector2 _size = new Vector2(1f, 1f);

        public Vector2 size { get { return _size; } set { _size = value; } }

        internal override Vector2 WorldHalfSize
        {
            get
            {
                Vector2 s = WorldScale;
                return new Vector2(_size.x * s.x * 0.5f, _size.y * s.y * 0.5f);
            }
        }
    }
}
