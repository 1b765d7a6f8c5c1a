/*
 * Gives the parent actor immunity to magic damage and to negative statuses together, setting both
 * at start and clearing both at End. Clearing IgnoreNegativeStatus at End also undoes that flag
 * for any other status that set it.
 */
using Framework.Character;
using Framework.Damage;
using UnityEngine;

namespace Framework.Status
{
    public class MagicResistance : BaseStatus
    {
        private Actor _actor;
        
        public override void StartStatus()
        {
            base.StartStatus();

            _actor = GetComponentInParent<Actor>();

            if (_actor != null)
            {
                _actor.DamageCalculator.SetImmuneDamageType(DamageType.MAGIC, true);
                _actor.StatusEngine.IgnoreNegativeStatus = true;
            }
        }

        protected override void End()
        {
            base.End();

            if (_actor != null)
            {
                _actor.DamageCalculator.SetImmuneDamageType(DamageType.MAGIC, false);
                _actor.StatusEngine.IgnoreNegativeStatus = false;
            }
        }
    }
}
