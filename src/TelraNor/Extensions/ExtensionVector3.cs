/*
 * Compares vectors: Compare checks all three components against a tolerance, while InsideCircle
 * measures only the xy distance, ignores z and counts the boundary as inside.
 */
using System;
using UnityEngine;

namespace TelraNor.Extensions
{
    public static class ExtensionVector3
    {
        /// <summary>
        /// True when every component differs by at most epsilon.
        /// </summary>
        public static bool Compare(this Vector3 a, Vector3 b, double epsilon = 0.0001)
        {
            return Math.Abs(a.x - b.x) <= epsilon && Math.Abs(a.y - b.y) <= epsilon && Math.Abs(a.z - b.z) <= epsilon;
        }

        public static bool InsideCircle(this Vector3 point, Vector3 center, float radius)
        {
            float dx = point.x - center.x;
            float dy = point.y - center.y;
            // Comparing squared values avoids a square root; point (3, 4, 9) with centre zero and
            // radius 5 gives 25 <= 25, so it is inside.
            return dx * dx + dy * dy <= radius * radius;
        }
    }
}
