// Stand-in for DOTween: the tween manager, advancing every live tween once a frame on the engine loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static readonly List<Tween> _tweens = new List<Tween>();
        private static int _frame;

        /// <summary>
        /// Tweens a value read from getter when the tween starts to endValue.
        /// </summary>
        public static Tween To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            float start = 0f;
            return new Tween(null, duration, () => start = getter(), p => setter(start + (endValue - start) * p));
        }

        public static Tween To(Action<float> setter, float startValue, float endValue, float duration)
        {
            return new Tween(null, duration, null, p => setter(startValue + (endValue - startValue) * p));
        }

        /// <summary>
        /// Engine.Reset (tests) drops the frame handler and rewinds frameCount: tweens from before it are dropped too.
        /// </summary>
        internal static void Add(Tween tween)
        {
            if (Time.frameCount < _frame)
            {
                _tweens.Clear();
            }
            _frame = Time.frameCount;
            Engine.FrameUpdate -= Update;
            Engine.FrameUpdate += Update;
            _tweens.Add(tween);
        }

        private static void Update()
        {
            _frame = Time.frameCount;
            foreach (Tween tween in _tweens.ToArray())
            {
                try
                {
                    if (!tween.Update())
                    {
                        _tweens.Remove(tween);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    _tweens.Remove(tween);
                }
            }
        }
    }
}
