// Stand-in for the Unity engine (UnityEngine.Events): events with runtime listeners
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// Holds only listeners added in code; Unity's UnityEvent also calls persistent listeners set
    /// in the Inspector, which this one lacks.
    /// </summary>
    [Serializable]
    public class UnityEvent
    {
        [NonSerialized]
        private List<UnityAction> _calls;

        public void AddListener(UnityAction call)
        {
            (_calls ?? (_calls = new List<UnityAction>())).Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            if (_calls != null)
            {
                _calls.Remove(call);
            }
        }

        public void RemoveAllListeners()
        {
            _calls = null;
        }

        public void Invoke()
        {
            if (_calls != null)
            {
                foreach (UnityAction call in _calls.ToArray())
                {
                    call();
                }
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        [NonSerialized]
        private List<UnityAction<T0>> _calls;

        public void AddListener(UnityAction<T0> call)
        {
            (_calls ?? (_calls = new List<UnityAction<T0>>())).Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            if (_calls != null)
            {
                _calls.Remove(call);
            }
        }

        public void RemoveAllListeners()
        {
            _calls = null;
        }

        public void Invoke(T0 arg0)
        {
            if (_calls != null)
            {
                foreach (UnityAction<T0> call in _calls.ToArray())
                {
                    call(arg0);
                }
            }
        }
    }
}
