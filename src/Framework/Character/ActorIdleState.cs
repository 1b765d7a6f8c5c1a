/*
 * Idle state for the Actor machine. Enter stops movement and loops `_idleAnimation`, which
 * defaults to "idle". Execute and Exit only call the base.
 */
using TelraNor.StateMachine;
using UnityEngine;

namespace Framework.Character
{
    /// <summary>
    /// Specialize this class to Actor's StateMachine
    /// </summary>
    [DisallowMultipleComponent]
    public class ActorIdleState : State<Actor>
    {
        [SerializeField]
        private string _idleAnimation = "idle";

        public override void Enter()
        {
            base.Enter();
            machine.MovementEngine.IsMoving = false;
            machine.AnimationEngine.ChangeAnimation(_idleAnimation, true);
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
