// Stand-in for LeanTween: starts tweens on GameObjects and values, advanced once a frame on the engine loop.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LeanTween
{
    /// <summary>
    /// This list grows without limit, unlike LeanTween, which keeps a fixed pool of tweens whose
    /// size LeanTween.init sets.
    /// </summary>
    private static readonly List<LTDescr> _tweens = new List<LTDescr>();
    private static int _frame;
    private static int _lastId;

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        Transform transform = gameObject.transform;
        return Vector(gameObject, time, () => transform.position, v => transform.position = v, s => to);
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        Transform transform = gameObject.transform;
        return Vector(gameObject, time, () => transform.localPosition, v => transform.localPosition = v, s => to);
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        Transform transform = gameObject.transform;
        return Vector(gameObject, time, () => transform.localPosition, v => transform.localPosition = v, s => new Vector3(s.x, to, s.z));
    }

    /// <summary>
    /// A Catmull-Rom curve through path[1] .. path[n-2]; the first and last points only shape it.
    /// </summary>
    public static LTDescr moveSpline(GameObject gameObject, Vector3[] path, float time)
    {
        Transform transform = gameObject.transform;
        return Add(gameObject, time, null, r =>
        {
            int segments = path.Length - 3;
            float f = Mathf.Clamp01(r) * segments;
            int i = Math.Min((int)f, segments - 1);
            float t = f - i;
            Vector3 a = path[i], b = path[i + 1], c = path[i + 2], d = path[i + 3];
            transform.position = 0.5f * (2f * b + (c - a) * t + (2f * a - 5f * b + 4f * c - d) * (t * t) + (3f * b - a - 3f * c + d) * (t * t * t));
            return r;
        });
    }

    /// <summary>
    /// Tweens a number; setOnUpdate receives it.
    /// </summary>
    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        return Add(gameObject, time, null, r => from + (to - from) * r);
    }

    public static LTDescr value(float from, float to, float time)
    {
        return value(null, from, to, time);
    }

    public static LTDescr delayedCall(float delayTime, Action callback)
    {
        return Add(null, delayTime, null, null).setOnComplete(callback);
    }

    public static void cancel(int id)
    {
        foreach (LTDescr tween in _tweens)
        {
            if (tween.id == id)
            {
                tween.Active = false;
            }
        }
    }

    private static LTDescr Vector(GameObject gameObject, float time, Func<Vector3> getter, Action<Vector3> setter, Func<Vector3, Vector3> end)
    {
        Vector3 from = Vector3.zero;
        Vector3 to = Vector3.zero;
        return Add(gameObject, time, () =>
        {
            from = getter();
            to = end(from);
        }, r =>
        {
            setter(from + (to - from) * r);
            return r;
        });
    }

    /// <summary>
    /// Engine.Reset (tests) drops the frame handler and rewinds frameCount: tweens from before it are dropped too.
    /// </summary>
    private static LTDescr Add(GameObject gameObject, float time, Action begin, Func<float, float> apply)
    {
        LTDescr tween = new LTDescr(++_lastId, gameObject, time, begin, apply);
        if (Time.frameCount < _frame)
        {
            _tweens.Clear();
        }
        _frame = Time.frameCount;
        // LeanTween advances its tweens from the Update of a GameObject it creates; here the
        // engine's frame event drives them instead.
        Engine.FrameUpdate -= Update;
        Engine.FrameUpdate += Update;
        _tweens.Add(tween);
        return tween;
    }

    private static void Update()
    {
        _frame = Time.frameCount;
        foreach (LTDescr tween in _tweens.ToArray())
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
