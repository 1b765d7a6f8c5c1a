using System.Collections.Generic;
using UnityEngine;

namespace TelraNor.Util
{
    public static class MathUtils
    {
        /// <summary>
        /// True with the given probability (0..1).
        /// </summary>
        public static bool RandomBoolean(float chance)
        {
            return Random.value < chance;
        }

        public static int RandomSign()
        {
            return Random.value < 0.5f ? -1 : 1;
        }

        /// <summary>
        /// Picks an index with probability proportional to its weight; with no positive weight
        /// every index is equally likely.
        /// </summary>
        public static int RandomCollectionIndexByChance(this IList<float> weights)
        {
            float total = 0f;
            foreach (float weight in weights)
            {
                total += Mathf.Max(weight, 0f);
            }

            if (total <= 0f)
            {
                return Random.Range(0, weights.Count);
            }

            float roll = Random.value * total;
            int last = 0;
            for (int i = 0; i < weights.Count; i++)
            {
                if (weights[i] <= 0f)
                {
                    continue;
                }
                last = i;
                roll -= weights[i];
                if (roll < 0f)
                {
                    return i;
                }
            }
            return last;
        }

        /// <summary>
        /// A point in the ring between rInner and rOuter around center, in the xy plane.
        /// </summary>
        public static Vector3 RandomInsideCircle(Vector3 center, float rInner, float rOuter)
        {
            float angle = Random.Range(0f, 2f * Mathf.PI);
            float radius = Random.Range(rInner, rOuter);
            return center + new Vector3(Mathf.Cos(angle) * radius, Mathf.Sin(angle) * radius, 0f);
        }

        public static Vector3 RandomPointInBound2D(this Bound2D bound)
        {
            return new Vector3(Random.Range(bound.XLow, bound.XHigh), Random.Range(bound.YLow, bound.YHigh), 0f);
        }

        /// <summary>
        /// Clamps x and y into the bound whose edges are moved by the offsets: (1, -1, 1, -1)
        /// keeps the point one unit inside every edge.
        /// </summary>
        public static Vector3 Bound2D(this Vector3 point, Bound2D bound, float xLowOffset = 0f, float xHighOffset = 0f,
            float yLowOffset = 0f, float yHighOffset = 0f)
        {
            point.x = Mathf.Clamp(point.x, bound.XLow + xLowOffset, bound.XHigh + xHighOffset);
            point.y = Mathf.Clamp(point.y, bound.YLow + yLowOffset, bound.YHigh + yHighOffset);
            return point;
        }
    }
}
