/*
 * Adds temporary attacker-side and defender-side modifiers through the defender's damage
 * calculator, but only when the defender's health fraction is at or below a threshold. A null
 * array is skipped.
 */
using Framework.Attributes;
using Framework.Character;
using UnityEngine;

namespace Framework.Damage
{
    public class TempAttributeHealthThreshold : BaseDamageEffect
    {
        [SerializeField]
        [Range(0f, 1f)]
        private float _healthPercentageThreshold;
        [SerializeField]
        private ModifierData[] _attackerTemp;
        [SerializeField]
        private ModifierData[] _defenderTemp;

        public override void Apply(Actor attacker, Actor defender) {
            // Example: a threshold of 0.3 applies at 0.3 health or lower and returns early at
            // 0.31.
            if (defender.Health.CurrentHealthPercentage > _healthPercentageThreshold)
            {
                return;
            }
            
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
