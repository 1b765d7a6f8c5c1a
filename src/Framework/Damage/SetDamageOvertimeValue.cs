/*
 * Copies the current damage value of a source DamageDealer into a DamageOvertime component when
 * both references are set. Attacker and defender are ignored, so the copied value is whatever the
 * dealer holds at the moment Apply runs.
 */
using TelraNor.Attributes;
using Framework.Character;
using Framework.Status;
using UnityEngine;

namespace Framework.Damage
{
    public class SetDamageOvertimeValue : BaseDamageEffect
    {
        [SerializeField]
        private DamageOvertime _damageOvertime;
        [SerializeField]
        private DamageDealer _sourceDamageDealer;
        

        public override void Apply(Actor attacker, Actor defender) {
            if (_sourceDamageDealer != null && _damageOvertime != null)
            {
                _damageOvertime.Damage = _sourceDamageDealer.DamageSource.Value;
            }

        }
    }
}
