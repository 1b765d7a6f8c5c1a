// Stand-in for DOTween: a playing tween and its chain settings (ease, delay, loops, callbacks, update mode).
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    /// <summary>
    /// Plays on its own from the frame after it is made: waits out the delay, captures its start
    /// values, then applies the eased progress every frame. OnComplete runs once after the last
    /// loop; infinite loops never complete. A tween whose target object was destroyed stops.
    /// </summary>
    public class Tween
    {
        private readonly Object _target;
        private readonly bool _hasTarget;
        private readonly Action _begin;
        private readonly Action<float> _apply;
        private readonly Func<float> _length;
        private float _duration;
        private float _delay;
        private int _loops = 1;
        private LoopType _loopType;
        private Ease _ease = Ease.OutQuad;
        private float _overshoot = 1.70158f;
        private bool _independentUpdate;
        private bool _speedBased;
        private TweenCallback _onComplete;
        private float _elapsed;
        private bool _started;
        private bool _active = true;

        /// <param name="begin">Captures the start values when the tween starts.</param>
        /// <param name="apply">Applies an eased progress, 0 at the start and 1 at the end.</param>
        /// <param name="length">Distance covered, for speed-based tweens.</param>
        internal Tween(Object target, float duration, Action begin, Action<float> apply, Func<float> length = null)
        {
            _target = target;
            _hasTarget = (object)target != null;
            _duration = duration;
            _begin = begin;
            _apply = apply;
            _length = length;
            DOTween.Add(this);
        }

        public Tween SetEase(Ease ease, float overshoot = 1.70158f)
        {
            _ease = ease;
            _overshoot = overshoot;
            return this;
        }

        public Tween SetDelay(float delay)
        {
            _delay = delay;
            return this;
        }

        /// <param name="loops">Number of plays, -1 for endless.</param>
        public Tween SetLoops(int loops, LoopType loopType = LoopType.Restart)
        {
            _loops = loops;
            _loopType = loopType;
            return this;
        }

        public Tween OnComplete(TweenCallback action)
        {
            _onComplete = action;
            return this;
        }

        /// <summary>
        /// With true the tween runs on unscaled time, so it plays while Time.timeScale is 0.
        /// </summary>
        public Tween SetUpdate(bool isIndependentUpdate)
        {
            _independentUpdate = isIndependentUpdate;
            return this;
        }

        /// <summary>
        /// The duration given is then a speed in units per second.
        /// </summary>
        public Tween SetSpeedBased(bool isSpeedBased = true)
        {
            _speedBased = isSpeedBased;
            return this;
        }

        public bool IsPlaying()
        {
            return _active;
        }

        public void Kill()
        {
            _active = false;
        }

        /// <summary>
        /// Jumps to the end and completes; endless tweens are left playing.
        /// </summary>
        public void Complete()
        {
            if (_active && _loops >= 0 && !TargetDestroyed())
            {
                Begin();
                Finish();
            }
        }

        internal bool Update()
        {
            if (!_active || TargetDestroyed())
            {
                _active = false;
                return false;
            }

            float deltaTime = _independentUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
            if (_delay > 0f)
            {
                _delay -= deltaTime;
                if (_delay > 0f)
                {
                    return true;
                }
                deltaTime = -_delay;
                _delay = 0f;
            }

            Begin();
            _elapsed += deltaTime;
            if (_duration <= 0f || (_loops >= 0 && _elapsed >= _duration * _loops))
            {
                Finish();
                return false;
            }

            int loop = (int)(_elapsed / _duration);
            Apply(_elapsed / _duration - loop, loop);
            return true;
        }

        private bool TargetDestroyed()
        {
            return _hasTarget && _target == null;
        }

        private void Begin()
        {
            if (_started)
            {
                return;
            }

            _started = true;
            if (_begin != null)
            {
                _begin();
            }
            if (_speedBased && _length != null)
            {
                _duration = _duration > 0f ? _length() / _duration : 0f;
            }
        }

        private void Finish()
        {
            _active = false;
            Apply(1f, Math.Max(_loops, 1) - 1);
            if (_onComplete != null)
            {
                _onComplete();
            }
        }

        private void Apply(float t, int loop)
        {
            if (_loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                t = 1f - t;
            }
            _apply(Evaluate(t));
        }

        private float Evaluate(float t)
        {
            float s = _overshoot;
            switch (_ease)
            {
                case Ease.InBack:
                    return t * t * ((s + 1f) * t - s);
                case Ease.OutBack:
                    t -= 1f;
                    return t * t * ((s + 1f) * t + s) + 1f;
                case Ease.OutBounce:
                    return OutBounce(t);
                case Ease.OutQuad:
                    return t * (2f - t);
                case Ease.InOutSine:
                    return 0.5f * (1f - Mathf.Cos(Mathf.PI * t));
                default:
                    return t;
            }
        }

        private static float OutBounce(float t)
        {
            if (t < 1f / 2.75f)
            {
                return 7.5625f * t * t;
            }
            if (t < 2f / 2.75f)
            {
                t -= 1.5f / 2.75f;
                return 7.5625f * t * t + 0.75f;
            }
            if (t < 2.5f / 2.75f)
            {
                t -= 2.25f / 2.75f;
                return 7.5625f * t * t + 0.9375f;
            }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }
}
