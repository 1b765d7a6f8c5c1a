/*
 * With probability Chance, deals damage back to the attacker through a separate DamageDealer, with
 * the defender as the dealing side. The amount is a fraction of the attacker's attack value.
 */
using UnityEngine;
using Framework.Character;
using TelraNor.Util;

namespace Framework.Damage
{
    public class ReflectDamageToSelf : BaseDamageEffect
    {
        [SerializeField]
        private float _damagePercentage;
        [SerializeField]
        private DamageDealer _damageDealer;
        

        public override void Apply(Actor attacker, Actor defender) {
            if (MathUtils.RandomBoolean(Chance) && attacker.DamageCalculator != null) {
                // Example: attack 120 and _damagePercentage 0.5 set the source value to 60 before
                // it is dealt.
                _damageDealer.DamageSource.Value = attacker.Attribute.GetAttributeValue("attack") * _damagePercentage;
                _damageDealer.DealDamage(defender, attacker, 999);
            }
            
        }
    }
}
