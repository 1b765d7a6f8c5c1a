/*
 * Switches off the movement bound and runs toward the bound's centre. Once the actor's x lies
 * inside the bound's x range, it changes to the configured `_nextState`. Exit switches the bound
 * back on.
 */
using TelraNor.StateMachine;
using TypeReferences;
using UnityEngine;

namespace Framework.Character
{
    public class ActorEngageBattleState : State<Actor>
    {
        [SerializeField]
        [ClassExtends(typeof (State))]
        private ClassTypeReference _nextState;
        private Vector3 _dest;
        public override void Enter()
        {
            base.Enter();
            machine.MovementEngine.UsingMovementBound = false;
            // The destination is captured once on Enter, so later changes to the bound do not
            // redirect the run.
            _dest = machine.MovementEngine.MovementBound.Center;
        }

        public override void Execute()
        {
            base.Execute();
            machine.AnimationEngine.ChangeAnimation("run",true);
            machine.MovementEngine.MoveTo(_dest);
            
            var tower =machine.MovementEngine.MovementBound;
            var myPos = machine.CachedTransform.position;
            // Only x is checked, and both ends are included. For example, XLow 2 and XHigh 6 with
            // x=2 switches state.
            if (myPos.x >= tower.XLow && myPos.x <= tower.XHigh)
            {
                machine.ChangeState(_nextState.Type);
            }
        }

        public override void Exit()
        {
            base.Exit();
            machine.MovementEngine.UsingMovementBound = true;
        }
    }
}
