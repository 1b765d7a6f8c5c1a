/*
 * Makes the parent actor immune to physical damage for as long as the status lasts. The immunity
 * is set on its DamageCalculator at start and cleared at End.
 */
using Framework.Character;
using Framework.Damage;
using UnityEngine;

namespace Framework.Status
{
    public class Ghost : BaseStatus
    {
        /// <summary>
        /// StartStatus replaces this with the Actor found in the parents.
        /// </summary>
        [SerializeField]
        private Actor _actor;

        public override void StartStatus()
        {
            base.StartStatus();

            _actor = GetComponentInParent<Actor>();

            if (_actor != null)
            {
                _actor.DamageCalculator.SetImmuneDamageType(DamageType.PHYSICAL, true);
            }
        }

        protected override void End()
        {
            base.End();

            if (_actor != null)
            {
                _actor.DamageCalculator.SetImmuneDamageType(DamageType.PHYSICAL, false);
            }
        }
    }
}
