/*
 * Adds a flat bonus to the attacker's attack through the defender's damage calculator. The bonus
 * is a fraction of the attacker's current attack value, and one modifier object is reused with its
 * value rewritten on each Apply.
 */
using TelraNor.Attributes;
using Framework.Character;
using UnityEngine;

namespace Framework.Damage
{
    public class BuffDamageByHealth : BaseDamageEffect
    {
        [SerializeField]
        [Range(0f, 1f)]
        private float _healthPercentToDamage;
        
        private AttributeModifier _mod;
        
        private void Start() {
            _mod = new AttributeModifier(0f, AttributeModType.Flat);
        }

        public override void Apply(Actor attacker, Actor defender) {
            // Example: attack 200 and _healthPercentToDamage 0.25 give a flat +50. Start must have
            // run first, since it creates _mod.
            _mod.Value = attacker.Attribute.GetAttributeValue("attack") * _healthPercentToDamage;
            defender.DamageCalculator.AddAttackerTemporaryModifier("attack", _mod);

        }
    }
}
