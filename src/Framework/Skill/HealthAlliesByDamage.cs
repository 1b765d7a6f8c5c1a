/*
 * Listens for "damresult" messages while enabled and reacts without being cast. Whenever the
 * caster is the attacker, it broadcasts "hchange" with the full damage amount for each in-sight
 * ally within `_range` of the caster.
 */
using UnityEngine;

using TelraNor.EventSystem;

using Framework.Character;

namespace Framework.Skill
{
    public class HealthAlliesByDamage : BaseSkill
    {
        [SerializeField] [Range(0, 10)] private float _range;

        protected override void OnEnable()
        {
            base.OnEnable();
            Messenger.AddListener<Actor, Actor, float, int>("damresult", OnDealDamage);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            Messenger.RemoveListener<Actor, Actor, float, int>("damresult", OnDealDamage);
        }

        private void OnDealDamage(Actor attacker, Actor defender, float damage, int sourceSkillId)
        {
            // Every listener receives every damage result, so results from other attackers are
            // dropped here.
            if (attacker != Caster)
            {
                return;
            }

            foreach (var crtTarget in Caster.TargetFinder.InSightAllies)
            {
                if (crtTarget == null) { continue; }
                var sqrDist = Vector3.SqrMagnitude(crtTarget.CachedTransform.position - Caster.CachedTransform.position);
                // Squared comparison: with `_range` 3, allies at a squared distance up to 9
                // qualify. A range of 0 only matches allies at exactly the caster's position.
                if (sqrDist <= _range * _range)
                {
                    // The amount sent is the raw damage value, not scaled, keyed by the ally's
                    // GameObject instance ID.
                    Messenger.Broadcast("hchange", crtTarget.gameObject.GetInstanceID(), damage);
                }
            }
        }
    }
}
