// Stand-in for the Unity engine (UnityEngine): circle-shaped 2D collider
namespace UnityEngine
{
    /// <summary>
    /// Circle collider whose world radius scales with the larger world-scale axis.
    /// </summary>
    public class CircleCollider2D : Collider2D
    {
        [SerializeField]
        private float _radius = 0.5f;

        public float radius { get { return _radius; } set { _radius = value; } }

        internal override float WorldRadius
        {
            get
            {
                Vector2 s = WorldScale;
                return _radius * Mathf.Max(s.x, s.y);
            }
        }
    }
}
