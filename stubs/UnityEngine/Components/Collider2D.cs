// Stand-in for the Unity engine (UnityEngine): 2D collider (shape values for the Physics2D queries)
using System;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        [SerializeField]
        private bool _isTrigger;

        [SerializeField]
        private Vector2 _offset;

        public bool isTrigger { get { return _isTrigger; } set { _isTrigger = value; } }
        public Vector2 offset { get { return _offset; } set { _offset = value; } }

        public Bounds bounds
        {
            get
            {
                Vector2 c = WorldCenter;
                float r = WorldRadius;
                Vector2 h = r >= 0f ? new Vector2(r, r) : WorldHalfSize;
                return new Bounds(new Vector3(c.x, c.y, transform.position.z), new Vector3(h.x * 2f, h.y * 2f, 0f));
            }
        }

        public bool OverlapPoint(Vector2 point)
        {
            return (ClosestPoint(point) - point).sqrMagnitude <= 0f;
        }

        internal Vector2 WorldCenter
        {
            get { return transform.TransformPoint(offset); }
        }

        /// <summary>Radius in world space for a circle; negative for a box-shaped collider.</summary>
        internal virtual float WorldRadius
        {
            get { return -1f; }
        }

        internal virtual Vector2 WorldHalfSize
        {
            get { return Vector2.zero; }
        }

        internal Vector2 WorldScale
        {
            get
            {
                float sx = 1f;
                float sy = 1f;
                for (Transform t = transform; t != null; t = t.parent)
                {
                    sx *= t.localScale.x;
                    sy *= t.localScale.y;
                }
                return new Vector2(Math.Abs(sx), Math.Abs(sy));
            }
        }

        internal Vector2 ClosestPoint(Vector2 point)
        {
            Vector2 c = WorldCenter;
            float r = WorldRadius;
            if (r >= 0f)
            {
                Vector2 d = point - c;
                return d.sqrMagnitude <= r * r ? point : c + d.normalized * r;
            }
            Vector2 h = WorldHalfSize;
            // Unlike Unity, clamping to an axis-aligned box ignores the transform's rotation, so a
            // rotated box is tested as if unrotated.
            return new Vector2(Mathf.Clamp(point.x, c.x - h.x, c.x + h.x), Mathf.Clamp(point.y, c.y - h.y, c.y + h.y));
        }
    }
}
