/*
 * With probability Chance, and only when the defender has a damage calculator, adds a flat +1 to
 * the attacker's "hurt chance" as a temporary modifier. The modifier is built once in Awake and
 * shared by every Apply.
 */
using TelraNor.Attributes;
using Framework.Character;
using UnityEngine;
using TelraNor.Util;

namespace Framework.Damage
{
    public class DamageHurtEffect : BaseDamageEffect
    {
        private AttributeModifier _mod;

        private void Awake() {
            _mod = new AttributeModifier(1f, AttributeModType.Flat);
        }

        public override void Apply(Actor attacker, Actor defender) {
            if (MathUtils.RandomBoolean(Chance) && defender.DamageCalculator != null)
            {
                defender.DamageCalculator.AddAttackerTemporaryModifier("hurt chance", _mod);
            }
            
        }
    }
}
