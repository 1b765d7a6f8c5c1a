// Stand-in for LeanTween: a running tween and its chain settings; id identifies it to LeanTween.cancel.
using System;
using UnityEngine;

/// <summary>
/// Starts on the next frame from the values its target has then, applies the eased ratio every
/// frame and reports it (or the tweened value) to setOnUpdate. setOnComplete runs once after the
/// last repeat; ping-pong never ends. A tween whose GameObject was destroyed stops.
/// </summary>
public class LTDescr
{
    public int id;

    private readonly GameObject _target;
    private readonly bool _hasTarget;
    private readonly float _time;
    private readonly Action _begin;
    private readonly Func<float, float> _apply;
    private LeanTweenType _ease;
    private int _loops = 1;
    private bool _pingPong;
    private Action _onComplete;
    private Action<float> _onUpdate;
    private float _elapsed;
    private bool _started;

    internal bool Active = true;

    /// <param name="apply">Applies an eased ratio and returns the value reported to setOnUpdate.</param>
    internal LTDescr(int id, GameObject target, float time, Action begin, Func<float, float> apply)
    {
        this.id = id;
        _target = target;
        _hasTarget = (object)target != null;
        _time = time;
        _begin = begin;
        _apply = apply;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        _onComplete = onComplete;
        return this;
    }

    public LTDescr setOnUpdate(Action<float> onUpdate)
    {
        _onUpdate = onUpdate;
        return this;
    }

    public LTDescr setEase(LeanTweenType easeType)
    {
        _ease = easeType;
        return this;
    }

    /// <summary>
    /// Plays forth and back without end.
    /// </summary>
    public LTDescr setLoopPingPong()
    {
        _pingPong = true;
        _loops = -1;
        return this;
    }

    /// <summary>
    /// Plays repeat times from the start.
    /// </summary>
    public LTDescr setRepeat(int repeat)
    {
        _loops = repeat;
        return this;
    }

    internal bool Update()
    {
        if (!Active || (_hasTarget && _target == null))
        {
            Active = false;
            return false;
        }

        if (!_started)
        {
            _started = true;
            if (_begin != null)
            {
                _begin();
            }
        }

        _elapsed += Time.deltaTime;
        if (_time <= 0f || (_loops >= 0 && _elapsed >= _time * _loops))
        {
            Active = false;
            Apply(1f);
            if (_onComplete != null)
            {
                _onComplete();
            }
            return false;
        }

        int loop = (int)(_elapsed / _time);
        float ratio = _elapsed / _time - loop;
        Apply(_pingPong && loop % 2 == 1 ? 1f - ratio : ratio);
        return true;
    }

    private void Apply(float ratio)
    {
        if (_apply == null)
        {
            return;
        }

        float value = _apply(Ease(ratio));
        if (_onUpdate != null)
        {
            _onUpdate(value);
        }
    }

    private float Ease(float t)
    {
        switch (_ease)
        {
            case LeanTweenType.easeOutQuart:
                t = 1f - t;
                return 1f - t * t * t * t;
            case LeanTweenType.easeInBounce:
                return 1f - OutBounce(1f - t);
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
