// Stand-in for DOTween: the shortcut tweens on Transform, RectTransform and Image that the game uses.
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tween DOMove(this Transform transform, Vector3 endValue, float duration)
        {
            return To(transform, () => transform.position, v => transform.position = v, s => endValue, duration);
        }

        public static Tween DOMoveY(this Transform transform, float endValue, float duration)
        {
            return To(transform, () => transform.position, v => transform.position = v, s => new Vector3(s.x, endValue, s.z), duration);
        }

        public static Tween DOLocalMove(this Transform transform, Vector3 endValue, float duration)
        {
            return To(transform, () => transform.localPosition, v => transform.localPosition = v, s => endValue, duration);
        }

        public static Tween DOLocalMoveX(this Transform transform, float endValue, float duration)
        {
            return To(transform, () => transform.localPosition, v => transform.localPosition = v, s => new Vector3(endValue, s.y, s.z), duration);
        }

        public static Tween DOLocalMoveY(this Transform transform, float endValue, float duration)
        {
            return To(transform, () => transform.localPosition, v => transform.localPosition = v, s => new Vector3(s.x, endValue, s.z), duration);
        }

        public static Tween DOScale(this Transform transform, Vector3 endValue, float duration)
        {
            return To(transform, () => transform.localScale, v => transform.localScale = v, s => endValue, duration);
        }

        public static Tween DOScale(this Transform transform, float endValue, float duration)
        {
            return DOScale(transform, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tween DOScaleX(this Transform transform, float endValue, float duration)
        {
            return To(transform, () => transform.localScale, v => transform.localScale = v, s => new Vector3(endValue, s.y, s.z), duration);
        }

        public static Tween DOScaleY(this Transform transform, float endValue, float duration)
        {
            return To(transform, () => transform.localScale, v => transform.localScale = v, s => new Vector3(s.x, endValue, s.z), duration);
        }

        /// <summary>
        /// Interpolates the Euler angles themselves, so (0, 0, 359) makes a full turn.
        /// </summary>
        public static Tween DORotate(this Transform transform, Vector3 endValue, float duration, RotateMode mode)
        {
            return To(transform, () => transform.eulerAngles, v => transform.eulerAngles = v, s => endValue, duration);
        }

        /// <summary>
        /// Jumps to a new random offset in the xy plane vibrato times, with a strength that fades to
        /// zero, and ends back at the start position.
        /// </summary>
        public static Tween DOShakePosition(this Transform transform, float duration, float strength, int vibrato = 10)
        {
            Vector3 origin = Vector3.zero;
            Vector3 offset = Vector3.zero;
            int shake = -1;
            Tween tween = new Tween(transform, duration, () => origin = transform.localPosition, p =>
            {
                int current = (int)(p * vibrato);
                if (current != shake)
                {
                    shake = current;
                    // Each new offset is fully random; DOTween instead keeps each new shake
                    // direction within a randomness angle of the previous one.
                    offset = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f) * strength * (1f - p);
                }
                transform.localPosition = p >= 1f ? origin : origin + offset;
            });
            return tween.SetEase(Ease.Linear);
        }

        public static Tween DOPath(this Transform transform, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution)
        {
            // DOTween moves along a path at a constant speed, but here each segment takes equal
            // time, so longer segments are crossed faster; pathType and pathMode are ignored.
            return Path(transform, () => transform.position, v => transform.position = v, path, duration, resolution);
        }

        public static Tween DOLocalPath(this Transform transform, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution)
        {
            return Path(transform, () => transform.localPosition, v => transform.localPosition = v, path, duration, resolution);
        }

        /// <param name="snapping">Ignored: every caller passes false.</param>
        public static Tween DOAnchorPos(this RectTransform transform, Vector2 endValue, float duration, bool snapping = false)
        {
            return To(transform, () => transform.anchoredPosition, v => transform.anchoredPosition = v, s => endValue, duration);
        }

        /// <summary>
        /// snapping is ignored here too, while DOTween rounds the tweened values to whole numbers
        /// when it is true.
        /// </summary>
        public static Tween DOAnchorPosX(this RectTransform transform, float endValue, float duration, bool snapping = false)
        {
            return To(transform, () => transform.anchoredPosition, v => transform.anchoredPosition = v, s => new Vector3(endValue, s.y), duration);
        }

        public static Tween DOAnchorPosY(this RectTransform transform, float endValue, float duration, bool snapping = false)
        {
            return To(transform, () => transform.anchoredPosition, v => transform.anchoredPosition = v, s => new Vector3(s.x, endValue), duration);
        }

        public static Tween DOSizeDelta(this RectTransform transform, Vector2 endValue, float duration)
        {
            return To(transform, () => transform.sizeDelta, v => transform.sizeDelta = v, s => endValue, duration);
        }

        public static Tween DOFade(this Image image, float endValue, float duration)
        {
            float start = 0f;
            return new Tween(image, duration, () => start = image.color.a, p =>
            {
                Color color = image.color;
                color.a = start + (endValue - start) * p;
                image.color = color;
            });
        }

        /// <param name="end">Gives the end value from the start value.</param>
        private static Tween To(Object target, Func<Vector3> getter, Action<Vector3> setter, Func<Vector3, Vector3> end, float duration)
        {
            Vector3 from = Vector3.zero;
            Vector3 to = Vector3.zero;
            return new Tween(target, duration, () =>
            {
                from = getter();
                to = end(from);
            }, p => setter(from + (to - from) * p), () => Vector3.Distance(from, to));
        }

        /// <summary>
        /// A Catmull-Rom curve from the current position through every point of path, with equal
        /// time per segment.
        /// </summary>
        private static Tween Path(Object target, Func<Vector3> getter, Action<Vector3> setter, Vector3[] path, float duration, int resolution)
        {
            Vector3[] points = new Vector3[path.Length + 1];
            path.CopyTo(points, 1);
            return new Tween(target, duration, () => points[0] = getter(), p => setter(PathPoint(points, p)), () =>
            {
                int samples = Math.Max(resolution, 1) * path.Length;
                float length = 0f;
                for (int i = 1; i <= samples; i++)
                {
                    length += Vector3.Distance(PathPoint(points, (i - 1f) / samples), PathPoint(points, (float)i / samples));
                }
                return length;
            });
        }

        private static Vector3 PathPoint(Vector3[] points, float p)
        {
            int segments = points.Length - 1;
            if (segments < 1)
            {
                return points[0];
            }

            float f = Mathf.Clamp01(p) * segments;
            int i = Math.Min((int)f, segments - 1);
            float t = f - i;
            Vector3 a = points[Math.Max(i - 1, 0)];
            Vector3 b = points[i];
            Vector3 c = points[i + 1];
            Vector3 d = points[Math.Min(i + 2, segments)];
            return 0.5f * (2f * b + (c - a) * t + (2f * a - 5f * b + 4f * c - d) * (t * t) + (3f * b - a - 3f * c + d) * (t * t * t));
        }
    }
}
