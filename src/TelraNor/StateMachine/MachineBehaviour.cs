/*
 * Builds the state list lazily on first access to States and caches it along with the empty and
 * default states; Awake forces that build, and Start enters the default unless some state was
 * already set. Every state change goes through SetState, which runs Initialize on all states once,
 * then exits the old state and enters the new one. Lookups match with IsInstanceOfType, so asking
 * for a base type finds the first matching subclass in component order.
 */
using System;
using System.Collections.Generic;
using TelraNor.AI;
using TypeReferences;
using UnityEngine;

namespace TelraNor.StateMachine
{
    /// <summary>
    /// Runs the State components on its object. The default state is _defaultState, or the first
    /// state when that is unset; an EmptyState is added when the object has none. Each frame the
    /// current state executes, then the brain's core transitions are checked, the global ones
    /// while EnableAI is set, and last the neuron of the current state. The first transition that
    /// leads to another state changes to it. Brain transitions wait while LockStateTransitions is
    /// set; explicit ChangeState calls always apply.
    /// </summary>
    public abstract class MachineBehaviour : MonoBehaviour, MachineInterface
    {
        [SerializeField]
        private MachineBrain _brain;

        /// <summary>
        /// Converted to a Type when passed to FindState; if it is unset or names a state not on the
        /// object, the fallback in States picks the default.
        /// </summary>
        [SerializeField, ClassExtends(typeof(State))]
        private ClassTypeReference _defaultState;

        private List<State> _states;
        private State _default;
        private State _empty;
        private State _current;
        /// <summary>
        /// Set by the first SetState and guards the one-time Initialize pass.
        /// </summary>
        private bool _initialized;

        public bool LockStateTransitions { get; set; }

        public bool EnableAI { get; set; } = true;

        private List<State> States
        {
            get
            {
                if (_states == null)
                {
                    // A snapshot taken at first access: State components added to the object later
                    // are not found.
                    _states = new List<State>(GetComponents<State>());
                    _empty = FindState(typeof(EmptyState));
                    if (_empty == null)
                    {
                        _empty = gameObject.AddComponent<EmptyState>();
                        _states.Add(_empty);
                    }
                    _default = FindState(_defaultState);
                    if (_default == null)
                    {
                        // The first state other than the empty one; it stays null when EmptyState
                        // is the only state, and then BackToDefaultState does nothing.
                        _default = _states.Find(s => s != _empty);
                    }
                }
                return _states;
            }
        }

        protected virtual void Awake()
        {
            // The discard assignment only triggers the lazy build during Awake.
            _ = States;
        }

        private void Start()
        {
            if (_current == null)
            {
                BackToDefaultState();
            }
        }

        protected virtual void Update()
        {
            if (_current != null)
            {
                _current.Execute();
            }

            // Locking skips transitions, but the current state has still executed above.
            if (LockStateTransitions || _brain == null)
            {
                return;
            }

            // Short-circuit order: global transitions are tried only when no core transition
            // fired, and local ones need a current state whose type they can match.
            if (Transit(_brain.CoreTransitions) || (EnableAI && Transit(_brain.GlobalTransitions)) || _current == null)
            {
                return;
            }

            if (_brain.LocalTransitions != null)
            {
                foreach (MachineNeuron neuron in _brain.LocalTransitions)
                {
                    // Exact runtime type match, unlike FindState; only the first matching neuron
                    // is used, and the method returns whether or not it changed state.
                    if (neuron.StateType == _current.GetType())
                    {
                        Transit(neuron.Transitions);
                        return;
                    }
                }
            }
        }

        private bool Transit(BrainTransition[] transitions)
        {
            if (transitions == null)
            {
                return false;
            }

            foreach (BrainTransition transition in transitions)
            {
                // Decide is called for each transition in turn until one changes state, so later
                // transitions in the array are not asked this frame.
                Type next = transition.Decision.Decide(this) ? transition.TrueState : transition.FalseState;
                // A target that is already current or missing from the object falls through to the
                // next entry; for example, a first transition picking the current state and a
                // second picking another present state moves to the second.
                if (next != null && !IsCurrentState(next) && FindState(next) != null)
                {
                    ChangeState(next);
                    return true;
                }
            }
            return false;
        }

        private State FindState(Type type)
        {
            return type == null ? null : States.Find(s => type.IsInstanceOfType(s));
        }

        private void SetState(State next)
        {
            if (!_initialized)
            {
                _initialized = true;
                // ToArray copies the list before the Initialize calls run.
                foreach (State state in States.ToArray())
                {
                    state.Initialize();
                }
            }

            // On the very first change there is no state to exit.
            if (_current != null)
            {
                _current.Exit();
            }
            _current = next;
            _current.Enter();
        }

        public void ChangeState<T>() where T : State
        {
            ChangeState(typeof(T));
        }

        public void ChangeState(Type type)
        {
            // A type not on the object is ignored; asking for the current type exits that state
            // and enters it again.
            State next = FindState(type);
            if (next != null)
            {
                SetState(next);
            }
        }

        public T GetState<T>() where T : State
        {
            // Null when no state of that type exists.
            return (T)FindState(typeof(T));
        }

        public bool HasState<T>() where T : State
        {
            return FindState(typeof(T)) != null;
        }

        public bool IsCurrentState<T>() where T : State
        {
            return IsCurrentState(typeof(T));
        }

        public bool IsCurrentState(Type type)
        {
            return _current != null && type != null && type.IsInstanceOfType(_current);
        }

        public bool IsCurrentDefaultState()
        {
            return _current != null && _current == _default;
        }

        public bool IsInEmptyState()
        {
            return _current != null && _current == _empty;
        }

        public void BackToDefaultState()
        {
            if (_default != null)
            {
                SetState(_default);
            }
        }

        public void ChangeToEmptyState()
        {
            SetState(_empty);
        }

        /// <summary>
        /// Returns to the default state for reuse, e.g. when a pooled actor despawns.
        /// </summary>
        public void Reset()
        {
            BackToDefaultState();
        }

        private void OnTriggerEnter2D(Collider2D collider)
        {
            if (_current != null)
            {
                _current.TriggerEnterEvent2D(collider);
            }
        }

        private void OnTriggerStay2D(Collider2D collider)
        {
            if (_current != null)
            {
                _current.TriggerStayEvent2D(collider);
            }
        }

        private void OnTriggerExit2D(Collider2D collider)
        {
            if (_current != null)
            {
                _current.TriggerExitEvent2D(collider);
            }
        }
    }
}
