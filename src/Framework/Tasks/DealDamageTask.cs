/*
 * Deals one hit from _damageDealer to the caster's current enemy target, if there is one, and
 * completes within Begin.
 */
using Framework.Character;
using Framework.Damage;
using UnityEngine;

namespace Framework.Tasks
{
    public class DealDamageTask : SkillTask
    {
        [SerializeField] private DamageDealer _damageDealer;

        public override void Begin()
        {
            base.Begin();

            var actor = Caster.TargetFinder.CurrentTargetEnemy;
            if (actor != null)
            {
                _damageDealer.DealDamage(Caster, actor, Skill.Id);
            }

            IsCompleted = true;
        }
    }
}
