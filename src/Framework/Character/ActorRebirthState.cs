/*
 * Drives an actor through a rebirth. Each frame it runs toward RebirthPosition until close enough,
 * then turns invincible, hides its health bar and loops the ritual animation. Exit undoes both the
 * invincibility and the hidden health bar. Enter clears ReachTarget, so every entry starts with
 * the run leg.
 */
using UnityEngine;
using TelraNor.StateMachine;

namespace Framework.Character
{
    public class ActorRebirthState : State<Actor>
    {
        [SerializeField]
        private string _movingAnimation = "run";
        [SerializeField]
        private string _ritualAnimation = "victory";
        [SerializeField]
        private float _minDist;

        [HideInInspector]
        public Vector3 RebirthPosition;
        [HideInInspector]
        public bool ReachTarget;

        public override void Enter()
        {
            base.Enter();

            ReachTarget = false;
        }

        public override void Exit()
        {
            base.Exit();

            machine.Health.Invincible = false;
            machine.SetActiveHealthBar(true);
        }

        public override void Execute()
        {
            base.Execute();

            if (!ReachTarget)
            {
                machine.AnimationEngine.ChangeAnimation(_movingAnimation, true);
                machine.MovementEngine.MoveTo(RebirthPosition);
                var distSqr = (machine.CachedTransform.position - RebirthPosition).sqrMagnitude;
                // _minDist is measured against the squared distance, so a value of 4 counts as
                // arrival within 2 units. Once met, ReachTarget stays true until the next Enter.
                if (distSqr <= _minDist)
                {
                    machine.Health.Invincible = true;
                    machine.SetActiveHealthBar(false);
                    ReachTarget = true;
                }
            }
            else
            {
                machine.AnimationEngine.ChangeAnimation(_ritualAnimation, true);
            }
        }
    }
}
