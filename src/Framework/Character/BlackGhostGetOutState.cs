/*
 * Sends an actor off the play area. On entry it interrupts its skills, clears its statuses, locks
 * both, turns off its movement bound and picks an exit point 3 units beyond the nearer horizontal
 * edge of that bound. Each frame it runs there and zeroes its health on arrival. Exit unlocks
 * skills and statuses and restores the bound, but nothing that was interrupted or cleared comes
 * back.
 */
using UnityEngine;
using TelraNor.Extensions;
using TelraNor.StateMachine;

namespace Framework.Character
{
    public class BlackGhostGetOutState : State<Actor>
    {
        private Vector3 _destination = Vector3.zero;

        public override void Enter()
        {
            base.Enter();

            machine.SkillEngine.IsLocked = true;
            machine.SkillEngine.InterrupAllSkills();
            machine.StatusEngine.IsLocked = true;
            machine.StatusEngine.ClearAllStatus();
            // Turning off the bound lets the actor head for a point that lies outside it.
            machine.MovementEngine.UsingMovementBound = false;
            _destination = machine.CachedTransform.position;

            var low = machine.MovementEngine.MovementBound.XLow;
            var high = machine.MovementEngine.MovementBound.XHigh;
            var diff = Mathf.Abs(high - low);
            var afterImg = Mathf.Abs(machine.CachedTransform.position.x - low);
            // The side is chosen from the actor's offset from the low edge against half the width.
            // With XLow 0, XHigh 10 and x at 6, 6 >= 5 sends it to x 13; at x 4 it goes to -3.
            // Only x changes, so y and z stay where the actor was.
            if (afterImg >= Mathf.Abs(diff / 2.0f))
            {
                // Leaving on getting close to right
                _destination.x = high + 3.0f;
            }
            else
            {
                // Leaving on getting close to left
                _destination.x = low - 3.0f;
            }
        }

        public override void Execute()
        {
            base.Execute();

            machine.AnimationEngine.ChangeAnimation("run", true);
            machine.MovementEngine.MoveTo(_destination);

            if (machine.CachedTransform.position.Compare(_destination, 0.0001))
            {
                // Automatically remove when arriving the destination
                machine.Health.CurrentHealth = 0;
            }
        }

        public override void Exit()
        {
            base.Exit();

            machine.SkillEngine.IsLocked = false;
            machine.StatusEngine.IsLocked = false;
            machine.MovementEngine.UsingMovementBound = true;
        }
    }
}
