using System;
using TelraNor.StateMachine;
using TypeReferences;
using UnityEngine;

namespace TelraNor.AI
{
    /// <summary>
    /// Asks the decision and names the state to go to when it holds and when it does not; an
    /// unset state means no change.
    /// </summary>
    [Serializable]
    public class BrainTransition
    {
        [SerializeField]
        private BrainDecision _decision;

        [SerializeField, ClassExtends(typeof(State))]
        private ClassTypeReference _trueState;

        [SerializeField, ClassExtends(typeof(State))]
        private ClassTypeReference _falseState;

        public BrainDecision Decision { get { return _decision; } }

        public Type TrueState { get { return _trueState; } }

        public Type FalseState { get { return _falseState; } }
    }
}
