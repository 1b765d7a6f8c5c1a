/*
 * Invokes an inspector-configured UnityEvent every time the actor enters this state, so scene
 * objects can react to the transition.
 */
using UnityEngine;
using TelraNor.StateMachine;
using UnityEngine.Events;

namespace Framework.Character
{
    public class EventState : State<Actor>
    {
        [SerializeField]
        private UnityEvent _onEnter;

        public EventState():base()
        {
        }

        public override void Enter()
        {
            base.Enter();
            _onEnter.Invoke();
        }
    }
}
