// Stand-in for the Unity engine (UnityEngine): coroutines and what they wait for (YieldInstruction, Coroutine, WaitForSeconds, CustomYieldInstruction, AsyncOperation, ResourceRequest).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }

    /// <summary>
    /// Unity's version is also an IEnumerator; this one is not, so a coroutine only reads
    /// keepWaiting from it.
    /// </summary>
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    /// <summary>
    /// Unlike Unity's, no completed event is raised, so code has to poll isDone or yield the
    /// operation.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }

        public float progress { get; internal set; }

        public bool allowSceneActivation { get; set; } = true;
    }

    public sealed class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    /// <summary>
    /// A running coroutine: nested enumerators run as part of it; every yield waits at least until the
    /// next frame, and then for as long as what was yielded says.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour _owner;
        internal readonly IEnumerator _routine;
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        private object _wait;
        private int _frame = -1;
        private float _until;
        internal bool _done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _routine = routine;
            _stack.Push(routine);
        }

        internal void Stop()
        {
            _done = true;
            _stack.Clear();
        }

        private bool Waiting()
        {
            if (Time.frameCount <= _frame)
            {
                return true;
            }
            if (_wait is WaitForSeconds)
            {
                return Time.time < _until;
            }
            if (_wait is Coroutine)
            {
                return !((Coroutine)_wait)._done;
            }
            if (_wait is CustomYieldInstruction)
            {
                return ((CustomYieldInstruction)_wait).keepWaiting;
            }
            return _wait is AsyncOperation && !((AsyncOperation)_wait).isDone;
        }

        internal void Step()
        {
            if (_done || Waiting())
            {
                return;
            }
            while (_stack.Count > 0)
            {
                IEnumerator top = _stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    Stop();
                    return;
                }
                if (_done)
                {
                    return;
                }
                if (!moved)
                {
                    _stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator)
                {
                    _stack.Push((IEnumerator)current);
                    continue;
                }
                _wait = current;
                _frame = Time.frameCount;
                if (current is WaitForSeconds)
                {
                    _until = Time.time + ((WaitForSeconds)current)._seconds;
                }
                return;
            }
            _done = true;
        }
    }
}
