/*
 * Makes the defender's skeleton flicker by tweening its alpha from the current value to _opacity
 * over _flickerDuration, repeated _amount times. A lock makes hits during a running tween do
 * nothing. On completion the lock is released and alpha is set back to 1.
 */
using Framework.Character;
using UnityEngine;
using TelraNor.Inspector;

namespace Framework.Damage
{
    public class DamageFlickeringHurt : BaseDamageEffect
    {
        [SerializeField]
        private float _flickerDuration;
        [SerializeField]
        [Range(0, 100)]
        private int _amount;
        [SerializeField]
        [Range(0f, 1f)]
        [HideConditional("_active", true)]
        private float _opacity;

        private int _id;
        /// <summary>
        /// Set when a tween starts and cleared only in the completion callback.
        /// </summary>
        private bool _lock;

        public override void Apply(Actor attacker, Actor defender) {
            if (_lock)
            {
                return;
            }
            _lock = true;
            float originalOpacity = defender.AnimationEngine.Skeleton.Skeleton.a;
            _id = LeanTween.value(gameObject, originalOpacity, _opacity, _flickerDuration)
                .setOnUpdate((value) => { defender.AnimationEngine.Skeleton.Skeleton.a = value; })
                .setOnComplete(() =>
                {
                    _lock = false;
                    // Skips the alpha reset when the defender has been destroyed before the
                    // repeats finished.
                    if (defender != null) {
                        defender.AnimationEngine.Skeleton.Skeleton.a = 1f;
                    }
                })
                .setRepeat(_amount).id;
       

        }
    }
}
