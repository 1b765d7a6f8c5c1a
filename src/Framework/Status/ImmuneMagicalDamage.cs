/*
 * Makes the parent actor immune to magic damage for as long as the status lasts. The
 * DamageCalculator immunity is turned on at start and off at End; with no Actor in the parents,
 * neither step does anything.
 */
using Framework.Character;
using Framework.Damage;
using UnityEngine;

namespace Framework.Status
{
    public class ImmuneMagicalDamage : BaseStatus
    {
        private Actor _actor;

        public override void StartStatus()
        {
            base.StartStatus();

            _actor = GetComponentInParent<Actor>();

            if (_actor != null)
            {
                _actor.DamageCalculator.SetImmuneDamageType(DamageType.MAGIC, true);
            }
        }

        protected override void End()
        {
            base.End();

            if (_actor != null)
            {
                _actor.DamageCalculator.SetImmuneDamageType(DamageType.MAGIC, false);
            }
        }
    }
}
