/*
 * Reverses the parent actor's joystick direction while the status lasts. Execute sets the scalar
 * to -1 on each call, but only while player input is active, and End sets it back to 1.
 */
using Framework.Character;
using UnityEngine;

namespace Framework.Status
{
    public class FlipMovementDirection : BaseStatus
    {
        private Actor _actor;

        public override void StartStatus()
        {
            base.StartStatus();

            _actor = GetComponentInParent<Actor>();
        }

        public override void Execute()
        {
            base.Execute();

            if (_actor != null && _actor.PlayerInput.Active)
            {
                _actor.PlayerInput.JoystickDirectionScalar = -1f;
            }
        }

        protected override void End()
        {
            base.End();

            // Restore the scalar even if input is inactive at end.
            if (_actor != null)
            {
                _actor.PlayerInput.JoystickDirectionScalar = 1f;
            }
        }
    }
}
