/*
 * Adds the configured damage effect to the configured damage dealer and marks the task completed
 * within the same Begin call.
 */
using UnityEngine;

using Framework.Damage;

namespace Framework.Tasks
{
    public class ApplyDamageEffect : SkillTask
    {
        [SerializeField]
        private DamageDealer _damageDealer;

        [SerializeField]
        private BaseDamageEffect _damageEffect;

        public override void Begin()
        {
            base.Begin();
            _damageDealer.AddEffect(_damageEffect);
            IsCompleted = true;
        }
    }
}
