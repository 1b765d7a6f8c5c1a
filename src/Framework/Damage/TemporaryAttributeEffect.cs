/*
 * Adds the configured temporary modifiers through the defender's damage calculator on every Apply:
 * _attackerTemp to the attacker side and _defenderTemp to the defender side. Chance is not rolled.
 * A null array is skipped, but when either array is set the defender must have a calculator.
 */
using Framework.Attributes;
using Framework.Character;
using UnityEngine;

namespace Framework.Damage
{
    public class TemporaryAttributeEffect : BaseDamageEffect
    {
        [SerializeField]
        private ModifierData[] _attackerTemp;
        [SerializeField]
        private ModifierData[] _defenderTemp;
        

        public override void Apply(Actor attacker, Actor defender) {
            
            if (_attackerTemp != null)
            { 
                foreach (ModifierData mod in _attackerTemp)
                {
                    defender.DamageCalculator.AddAttackerTemporaryModifier(mod.AttributeName, mod.Modifier);
                }
            }

            if (_defenderTemp != null)
            {
                foreach (ModifierData mod in _defenderTemp)
                {
                    defender.DamageCalculator.AddDefenderTemporaryModifier(mod.AttributeName, mod.Modifier);
                }
            }
        }
    }
}
