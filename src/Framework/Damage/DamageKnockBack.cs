/*
 * Pushes the defender along the attacker's facing direction by a set distance, using the
 * defender's movement engine tween. The push is rolled against Chance. It is skipped for objects
 * tagged "Boss", for static objects, when the attacker is null, and when either side lacks a
 * movement engine.
 */
using Framework.Character;
using UnityEngine;
using DG.Tweening;
using TelraNor.Util;

namespace Framework.Damage
{
    public class DamageKnockBack : BaseDamageEffect
    {
        [SerializeField]
        [Range(0f, 10f)]
        private float _pushTargetBackDistance;

        public override void Apply(Actor attacker, Actor defender) {
            
            if (MathUtils.RandomBoolean(Chance) && !defender.CompareTag("Boss") && !defender.gameObject.isStatic &&
                defender.MovementEngine != null && attacker != null && attacker.MovementEngine != null)
            {
                // Example: a defender at (2,0,0), an attacker facing (1,0,0) and a distance of 3
                // give a destination of (5,0,0).
                Vector3 destination = defender.CachedTransform.position +
                                      attacker.MovementEngine.FacingDirection * _pushTargetBackDistance;
                defender.MovementEngine.ForceMoveTweening(destination, 0f, null, true, false, LeanTweenType.linear);
            }
        
        }
    }
}
