/*
 * A state for the Actor machine whose Enter, Execute and Exit only call the base State
 * implementations.
 */
using TelraNor.StateMachine;
using UnityEngine;

namespace Framework.Character
{
    /// <summary>
    /// Specialize this class to Actor's StateMachine
    /// </summary>
    [DisallowMultipleComponent]
    public class ActorCastSkillState : State<Actor>
    {
        public override void Enter()
        {
            base.Enter();
        }

        public override void Execute()
        {
            base.Execute();
        }

        public override void Exit()
        {
            base.Exit();
        }
        
    }
}
