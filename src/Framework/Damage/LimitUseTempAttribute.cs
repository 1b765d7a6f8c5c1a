/*
 * Adds temporary attacker-side and defender-side modifiers through the defender's damage
 * calculator, but only for the first _maxUse calls. A counter tracks the uses and Reset sets it
 * back to zero. A null array is skipped, and each entry's modifier object is passed as is.
 */
using Framework.Attributes;
using Framework.Character;
using UnityEngine;

namespace Framework.Damage
{
    public class LimitUseTempAttribute : BaseDamageEffect
    {
        [SerializeField]
        private ModifierData[] _attackerTemp;
        [SerializeField]
        private ModifierData[] _defenderTemp;

        /// <summary>
        /// Counts the Apply calls that got past the limit. Only Reset sets it back to zero.
        /// </summary>
        private int _count;
        [SerializeField]
        private int _maxUse = 1;
       

        public ModifierData[] AttackerTemp {
            get { return _attackerTemp; }
            set { _attackerTemp = value; }
        }
        public ModifierData[] DefenderTemp {
            get { return _defenderTemp; }
            set { _defenderTemp = value; }
        }
        
        public void Reset() {
            _count = 0;
        }

        public override void Apply(Actor attacker, Actor defender) {
            // Example: _maxUse 1 lets the first call through and returns early from the second
            // until Reset. With _maxUse 0 or less nothing is ever added.
            if (_count >= _maxUse) {
                return;
            }
            
            // Counted before adding, so a call uses up a slot even when both arrays are null or
            // empty.
            _count++;
            if (_attackerTemp != null) { 
                foreach (ModifierData mod in _attackerTemp)
                {
                    defender.DamageCalculator.AddAttackerTemporaryModifier(mod.AttributeName, mod.Modifier);
                }
            } 
            
            if (_defenderTemp != null) {
                foreach (ModifierData mod in _defenderTemp)
                {
                    defender.DamageCalculator.AddDefenderTemporaryModifier(mod.AttributeName, mod.Modifier);
                }
            }
        }
    }
}
