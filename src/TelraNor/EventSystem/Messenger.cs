/*
 * Stores delegates under event names in one static dictionary; each Broadcast overload copies that
 * name's list, calls listeners whose type matches its generic arguments directly and hands the
 * rest to Invoke, which checks and converts arguments by reflection.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace TelraNor.EventSystem
{
    /// <summary>
    /// The global event bus, keyed by event name. A broadcast reaches every listener of that name
    /// whose parameters accept its arguments, so Broadcast("endlifetime", id, lifeTimeActor)
    /// reaches an Action&lt;int, Actor&gt; and an int argument reaches a float parameter. Listeners
    /// added or removed during a broadcast take effect from the next one.
    /// </summary>
    public static class Messenger
    {
        /// <summary>
        /// A name's list is created with its first listener and stays even when emptied; the same
        /// handler added twice is called twice.
        /// </summary>
        private static readonly Dictionary<string, List<Delegate>> _listeners = new Dictionary<string, List<Delegate>>();

        public static void AddListener(string eventType, Action handler) { Add(eventType, handler); }
        public static void AddListener<T>(string eventType, Action<T> handler) { Add(eventType, handler); }
        public static void AddListener<T, U>(string eventType, Action<T, U> handler) { Add(eventType, handler); }
        public static void AddListener<T, U, V>(string eventType, Action<T, U, V> handler) { Add(eventType, handler); }
        public static void AddListener<T, U, V, X>(string eventType, Action<T, U, V, X> handler) { Add(eventType, handler); }

        public static void RemoveListener(string eventType, Action handler) { Remove(eventType, handler); }
        public static void RemoveListener<T>(string eventType, Action<T> handler) { Remove(eventType, handler); }
        public static void RemoveListener<T, U>(string eventType, Action<T, U> handler) { Remove(eventType, handler); }
        public static void RemoveListener<T, U, V>(string eventType, Action<T, U, V> handler) { Remove(eventType, handler); }
        public static void RemoveListener<T, U, V, X>(string eventType, Action<T, U, V, X> handler) { Remove(eventType, handler); }

        public static void Broadcast(string eventType)
        {
            // A throwing listener ends the broadcast, and listeners after it in the list are not
            // called.
            foreach (Delegate listener in Listeners(eventType))
            {
                if (listener is Action action) action();
                else Invoke(listener);
            }
        }

        public static void Broadcast<T>(string eventType, T arg1)
        {
            foreach (Delegate listener in Listeners(eventType))
            {
                // Action<T> is contravariant, so for a reference type T a listener taking a base
                // type or object also matches here directly.
                if (listener is Action<T> action) action(arg1);
                else Invoke(listener, arg1);
            }
        }

        public static void Broadcast<T, U>(string eventType, T arg1, U arg2)
        {
            foreach (Delegate listener in Listeners(eventType))
            {
                if (listener is Action<T, U> action) action(arg1, arg2);
                else Invoke(listener, arg1, arg2);
            }
        }

        public static void Broadcast<T, U, V>(string eventType, T arg1, U arg2, V arg3)
        {
            foreach (Delegate listener in Listeners(eventType))
            {
                if (listener is Action<T, U, V> action) action(arg1, arg2, arg3);
                else Invoke(listener, arg1, arg2, arg3);
            }
        }

        public static void Broadcast<T, U, V, X>(string eventType, T arg1, U arg2, V arg3, X arg4)
        {
            foreach (Delegate listener in Listeners(eventType))
            {
                if (listener is Action<T, U, V, X> action) action(arg1, arg2, arg3, arg4);
                else Invoke(listener, arg1, arg2, arg3, arg4);
            }
        }

        private static void Add(string eventType, Delegate handler)
        {
            List<Delegate> list;
            if (!_listeners.TryGetValue(eventType, out list))
            {
                list = new List<Delegate>();
                _listeners.Add(eventType, list);
            }
            list.Add(handler);
        }

        private static void Remove(string eventType, Delegate handler)
        {
            List<Delegate> list;
            if (_listeners.TryGetValue(eventType, out list))
            {
                // Delegates compare by target and method, so a lambda written again at the removal
                // site removes nothing; an unknown name or absent handler is ignored.
                list.Remove(handler);
            }
        }

        private static Delegate[] Listeners(string eventType)
        {
            List<Delegate> list;
            // The copy keeps the broadcast loops valid while listeners change; an unknown name
            // gives an empty array, so the broadcast does nothing.
            return _listeners.TryGetValue(eventType, out list) ? list.ToArray() : new Delegate[0];
        }

        /// <summary>
        /// Calls a listener whose delegate type differs from the broadcast's, when each argument
        /// fits its parameter (numbers are converted); other listeners of the name are skipped.
        /// </summary>
        private static void Invoke(Delegate listener, params object[] args)
        {
            ParameterInfo[] parameters = listener.Method.GetParameters();
            // A count mismatch, such as an Action<int> on a two-argument broadcast, skips the
            // listener.
            if (parameters.Length != args.Length)
            {
                return;
            }

            for (int i = 0; i < args.Length; i++)
            {
                Type type = parameters[i].ParameterType;
                object arg = args[i];
                // null fits any reference type but no value type, Nullable included; a non-null
                // argument fits its exact type, a base type or an interface it implements.
                if (arg == null ? !type.IsValueType : type.IsInstanceOfType(arg))
                {
                    continue;
                }
                if (arg == null || !type.IsPrimitive || !arg.GetType().IsPrimitive)
                {
                    return;
                }
                // Only primitive-to-primitive conversions reach here: int 3 becomes 3f for a float
                // parameter, float 2.7 becomes 3 for an int parameter, and a value too large for
                // the target throws OverflowException.
                args[i] = Convert.ChangeType(arg, type);
            }

            try
            {
                listener.DynamicInvoke(args);
            }
            catch (TargetInvocationException e)
            {
                // DynamicInvoke wraps the listener's exception; rethrowing the inner one through
                // ExceptionDispatchInfo keeps its own type and stack trace for the caller.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }
}
