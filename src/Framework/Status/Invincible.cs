/*
 * Sets the parent actor's Health.Invincible flag at start and clears it at End. Because it is a
 * single flag, End removes invincibility even if another status also set it.
 */
using TelraNor.EventSystem;
using Framework.Character;

namespace Framework.Status
{
    public class Invincible : BaseStatus
    {
        private Actor _actor;

        public override void StartStatus()
        {
            base.StartStatus();

            _actor = GetComponentInParent<Actor>();

            if (_actor != null)
            {
                _actor.Health.Invincible = true;
            }
        }

        protected override void End()
        {
            base.End();

            if (_actor != null)
            {
                _actor.Health.Invincible = false;
            }
        }
    }
}
