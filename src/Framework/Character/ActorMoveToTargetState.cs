/*
 * Chases the machine's FinalTarget every frame with the run animation and switches to
 * ActorIdleState as soon as that target is null. Leaving the state by any route clears the
 * movement engine's IsMoving flag.
 */
using UnityEngine;
using TelraNor.StateMachine;

namespace Framework.Character
{
    [DisallowMultipleComponent]
    public class ActorMoveToTargetState : State<Actor>
    {
        public ActorMoveToTargetState() : base()
        {
        }

        public override void Enter()
        {
            base.Enter();
        }

        public override void Execute()
        {
            base.Execute();
            if (machine.FinalTarget != null)
            {
                machine.AnimationEngine.EnsureSetAnimation("run", true);
                machine.MovementEngine.MoveTo(machine.FinalTarget.position);
            }
            else
            {
                // A null FinalTarget is the only condition under which this state starts a
                // transition itself.
                machine.ChangeState<ActorIdleState>();
            }
        }

        public override void Exit()
        {
            base.Exit();
            // Exit also runs on the switch to ActorIdleState above, so IsMoving is cleared no
            // matter how the state is left.
            machine.MovementEngine.IsMoving = false;
        }
    }
}
