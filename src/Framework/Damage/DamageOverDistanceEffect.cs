/*
 * Raises attack by a percentage that grows with the distance a bullet on the same object covered
 * from its starting position to the defender. Without a Bullet2D component Apply does nothing. The
 * modifier is created in Awake and its value is overwritten on each hit.
 */
using TelraNor.Bullet2D;
using TelraNor.Attributes;
using Framework.Character;
using UnityEngine;

namespace Framework.Damage
{
    public class DamageOverDistanceEffect : BaseDamageEffect
    {
        [SerializeField]
        private float _buffPercentagePerMeter;
        
        private AttributeModifier _mod;
        
        public override void Apply(Actor attacker, Actor defender) {
            Bullet2D bullet = GetComponent<Bullet2D>();
            if (bullet != null)
            {
                // Calculate distance for bullet
                float distance = Vector3.Distance(defender.CachedTransform.position, bullet.StartingPosition);
                // Example: 0.05 per meter over 8 meters gives a PercentAdd value of 0.4.
                _mod.Value = _buffPercentagePerMeter * distance;
                
                // Goes through the defender's calculator, like the other effects.
                defender.DamageCalculator.AddAttackerTemporaryModifier("attack", _mod);
            }
        }

        private void Awake() {
            // The starting value is replaced in Apply before the modifier is handed to the
            // calculator.
            _mod = new AttributeModifier(_buffPercentagePerMeter, AttributeModType.PercentAdd);
        }
    }
}
