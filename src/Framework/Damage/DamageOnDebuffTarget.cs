/*
 * Adds a configured modifier to the attacker's attack for the calculation when the defender's
 * status engine reports a debuff. No Chance roll is made.
 */
using UnityEngine;
using TelraNor.Attributes;
using Framework.Character;

namespace Framework.Damage
{
    public class DamageOnDebuffTarget : BaseDamageEffect
    {
        [SerializeField]
        private AttributeModifier _mod;
    
        public override void Apply(Actor attacker, Actor defender) {
            if (defender.DamageCalculator != null && defender.StatusEngine != null && defender.StatusEngine.IsDebuff())
            {
                defender.DamageCalculator.AddAttackerTemporaryModifier("attack", _mod);
            }
        }
    }
}
