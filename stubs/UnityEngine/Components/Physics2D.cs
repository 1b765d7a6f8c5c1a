// Stand-in for the Unity engine (UnityEngine): 2D queries as plain geometry over the live colliders, and trigger messages
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unity answers these queries from its 2D physics engine; here each query tests every live
    /// collider in turn with closed-form geometry. A collider whose WorldRadius is at or above zero
    /// is a circle, and any other is a box of WorldHalfSize kept aligned to the world axes, so a
    /// box turns with nothing.
    /// </summary>
    public static class Physics2D
    {
        private const int DefaultRaycastLayers = ~(1 << 2);

        private static List<(Collider2D, Collider2D)> _touching = new List<(Collider2D, Collider2D)>();

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            List<Collider2D> found = OverlapCircleList(point, radius, layerMask);
            return found.Count > 0 ? found[0] : null;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            return OverlapCircleList(point, radius, layerMask).ToArray();
        }

        public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask = DefaultRaycastLayers)
        {
            List<Collider2D> found = OverlapCircleList(point, radius, layerMask);
            int count = Math.Min(found.Count, results.Length);
            found.CopyTo(0, results, 0, count);
            return count;
        }

        public static int CircleCastNonAlloc(Vector2 origin, float radius, Vector2 direction, RaycastHit2D[] results,
            float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, radius, direction, distance, results, layerMask);
        }

        public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results,
            float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, 0f, direction, distance, results, layerMask);
        }

        public static int LinecastNonAlloc(Vector2 start, Vector2 end, RaycastHit2D[] results, int layerMask = DefaultRaycastLayers)
        {
            return Cast(start, 0f, end - start, (end - start).magnitude, results, layerMask);
        }

        /// <summary>The enabled colliders of active objects on the mask; blank placeholders take no part.</summary>
        private static List<Collider2D> Live(int layerMask)
        {
            List<Collider2D> live = new List<Collider2D>();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (c != null && c.enabled && c.gameObject.activeInHierarchy && !c.gameObject._placeholder && (layerMask & (1 << c.gameObject.layer)) != 0)
                {
                    live.Add(c);
                }
            }
            return live;
        }

        private static List<Collider2D> OverlapCircleList(Vector2 point, float radius, int layerMask)
        {
            List<Collider2D> found = Live(layerMask);
            found.RemoveAll(c => (c.ClosestPoint(point) - point).sqrMagnitude > radius * radius);
            return found;
        }

        /// <summary>
        /// Sweeps a circle (radius 0 for a ray) and reports the colliders it meets, nearest first;
        /// colliders the start already overlaps are hit at distance 0.
        /// </summary>
        private static int Cast(Vector2 origin, float radius, Vector2 direction, float distance, RaycastHit2D[] results, int layerMask)
        {
            Vector2 dir = direction.normalized;
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Live(layerMask))
            {
                float t = SweepDistance(c, origin, radius, dir);
                if (t >= 0f && t <= distance)
                {
                    Vector2 centroid = origin + dir * t;
                    // A hit carries only the collider, point and distance; Unity's RaycastHit2D
                    // also gives a normal, fraction and centroid.
                    hits.Add(new RaycastHit2D { collider = c, point = c.ClosestPoint(centroid), distance = t });
                }
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            int count = Math.Min(hits.Count, results.Length);
            hits.CopyTo(0, results, 0, count);
            return count;
        }

        private static float SweepDistance(Collider2D c, Vector2 origin, float radius, Vector2 dir)
        {
            Vector2 center = c.WorldCenter;
            float r = c.WorldRadius;
            if (r >= 0f)
            {
                return RayCircle(origin, dir, center, r + radius);
            }
            Vector2 h = c.WorldHalfSize;
            float best = Min(RayBox(origin, dir, center, new Vector2(h.x + radius, h.y)), RayBox(origin, dir, center, new Vector2(h.x, h.y + radius)));
            for (int i = 0; i < 4; i++)
            {
                Vector2 corner = center + new Vector2(i < 2 ? h.x : -h.x, i % 2 == 0 ? h.y : -h.y);
                best = Min(best, RayCircle(origin, dir, corner, radius));
            }
            return best;
        }

        private static float Min(float a, float b)
        {
            return a < 0f ? b : b < 0f ? a : Math.Min(a, b);
        }

        private static float RayCircle(Vector2 origin, Vector2 dir, Vector2 center, float r)
        {
            Vector2 m = origin - center;
            float c = m.sqrMagnitude - r * r;
            if (c <= 0f)
            {
                return 0f;
            }
            float b = Vector2.Dot(m, dir);
            float disc = b * b - c;
            if (b > 0f || disc < 0f || dir.sqrMagnitude == 0f)
            {
                return -1f;
            }
            return -b - (float)Math.Sqrt(disc);
        }

        private static float RayBox(Vector2 origin, Vector2 dir, Vector2 center, Vector2 half)
        {
            float tMin = 0f;
            float tMax = float.PositiveInfinity;
            for (int axis = 0; axis < 2; axis++)
            {
                float o = axis == 0 ? origin.x : origin.y;
                float d = axis == 0 ? dir.x : dir.y;
                float lo = (axis == 0 ? center.x - half.x : center.y - half.y);
                float hi = (axis == 0 ? center.x + half.x : center.y + half.y);
                if (Math.Abs(d) < 1e-9f)
                {
                    if (o < lo || o > hi)
                    {
                        return -1f;
                    }
                    continue;
                }
                float t1 = (lo - o) / d;
                float t2 = (hi - o) / d;
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
                if (tMin > tMax)
                {
                    return -1f;
                }
            }
            return tMin;
        }

        private static bool Touch(Collider2D a, Collider2D b)
        {
            float ra = a.WorldRadius;
            float rb = b.WorldRadius;
            if (ra >= 0f || rb >= 0f)
            {
                Collider2D circle = ra >= 0f ? a : b;
                Collider2D other = circle == a ? b : a;
                float r = circle.WorldRadius + Math.Max(other.WorldRadius, 0f);
                Vector2 c = circle.WorldCenter;
                Vector2 p = other.WorldRadius >= 0f ? other.WorldCenter : other.ClosestPoint(c);
                return (p - c).sqrMagnitude <= r * r;
            }
            Vector2 d = a.WorldCenter - b.WorldCenter;
            Vector2 h = a.WorldHalfSize + b.WorldHalfSize;
            return Math.Abs(d.x) <= h.x && Math.Abs(d.y) <= h.y;
        }

        /// <summary>
        /// Once a frame: sends OnTriggerEnter2D/Stay2D/Exit2D for the pairs of live colliders that touch,
        /// where one is a trigger and one has a Rigidbody2D on itself or a parent.
        /// </summary>
        internal static void StepTriggers()
        {
            // Unity reports trigger contacts from its fixed-timestep physics step, which can run
            // several times or not at all in one frame; here the pairs are checked exactly once
            // per Tick.
            List<Collider2D> live = Live(~0);
            List<Rigidbody2D> bodies = live.ConvertAll(c => c.GetComponentInParent<Rigidbody2D>());
            List<(Collider2D, Collider2D)> now = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    if ((live[i].isTrigger || live[j].isTrigger)
                        && (bodies[i] != null || bodies[j] != null)
                        && (bodies[i] == null || bodies[i] != bodies[j])
                        && Touch(live[i], live[j]))
                    {
                        now.Add(live[i].GetInstanceID() < live[j].GetInstanceID() ? (live[i], live[j]) : (live[j], live[i]));
                    }
                }
            }
            HashSet<(Collider2D, Collider2D)> nowSet = new HashSet<(Collider2D, Collider2D)>(now);
            HashSet<(Collider2D, Collider2D)> beforeSet = new HashSet<(Collider2D, Collider2D)>(_touching);
            List<(Collider2D, Collider2D)> before = _touching;
            _touching = now;
            foreach ((Collider2D, Collider2D) pair in before)
            {
                if (!nowSet.Contains(pair))
                {
                    Send("OnTriggerExit2D", pair.Item1, pair.Item2);
                }
            }
            foreach ((Collider2D, Collider2D) pair in now)
            {
                Send(beforeSet.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D", pair.Item1, pair.Item2);
            }
        }

        private static void Send(string message, Collider2D a, Collider2D b)
        {
            SendTo(a, b, message);
            SendTo(b, a, message);
        }

        /// <summary>The message goes to the collider's object and, as in the engine, to its body's object when that differs.</summary>
        private static void SendTo(Collider2D self, Collider2D other, string message)
        {
            if (self == null || !self.gameObject.activeInHierarchy)
            {
                return;
            }
            GameObject target = self.gameObject;
            Rigidbody2D body = self.GetComponentInParent<Rigidbody2D>();
            target.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
            if (body != null && body.gameObject != target && body.gameObject.activeInHierarchy)
            {
                body.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
