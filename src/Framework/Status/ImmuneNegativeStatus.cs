/*
 * Protects the parent actor from negative statuses. StartStatus sets the StatusEngine's
 * IgnoreNegativeStatus flag and clears any negative statuses already present, Execute sets the
 * flag again on each call, and End turns it off.
 */
using Framework.Character;
using UnityEngine;

namespace Framework.Status
{
    public class ImmuneNegativeStatus : BaseStatus
    {
        private Actor _actor;

        public override void StartStatus()
        {
            base.StartStatus();

            _actor = GetComponentInParent<Actor>();

            if (_actor != null && _actor.StatusEngine != null)
            {
                _actor.StatusEngine.IgnoreNegativeStatus = true;
                _actor.StatusEngine.ClearAllNegativeStatuses();
            }
        }

        public override void Execute()
        {
            base.Execute();

            if (_actor != null && _actor.StatusEngine != null)
            {
                // Setting the flag again each tick restores it if another status has cleared it in
                // the meantime; MagicResistance's End, for example, sets it to false.
                _actor.StatusEngine.IgnoreNegativeStatus = true;
            }
        }

        protected override void End()
        {
            base.End();

            if (_actor != null && _actor.StatusEngine != null)
            {
                _actor.StatusEngine.IgnoreNegativeStatus = false;
            }
        }
    }
}
