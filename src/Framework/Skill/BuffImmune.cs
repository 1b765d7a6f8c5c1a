/*
 * A support skill that keeps one ally shielded at a time. OnCasting looks for an in-sight ally
 * lacking a physical or magical immunity status and gives it one, and OnExecuting then waits for
 * the cast animation to finish. The chosen ally is remembered until an "hzero" message reports its
 * death, and no further buff is given before then. If the caster's death is reported instead,
 * every status it placed on that ally is cleared.
 */
using UnityEngine;
using TelraNor.EventSystem;
using TelraNor.Util;
using TelraNor.Extensions;
using Framework.Character;
using Framework.Status;

namespace Framework.Skill
{
    public class BuffImmune : BaseSkill
    {
        [SerializeField]
        private GameObject _immunePhysicsDamage;

        [SerializeField]
        private GameObject _immuneMagicDamage;

        private Actor _currentAlly;

        protected override void OnEnable()
        {
            base.OnEnable();

            Messenger.AddListener<int>("hzero", OnHealthZero);
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            Messenger.RemoveListener<int>("hzero", OnHealthZero);
        }

        protected override void OnCasting()
        {
            base.OnCasting();

            // Execution continues only when no ally is held and one is found; both other paths set
            // IsExecuting to false at once.
            if (_currentAlly == null)
            {
                var ally = FoundBuffableAlly();
                if (ally != null)
                {
                    _currentAlly = ally;
                }
                else
                {
                    IsExecuting = false;
                }
            }
            else
            {
                IsExecuting = false;
            }
        }

        protected override void OnExecuting()
        {
            base.OnExecuting();

            if (Caster.AnimationEngine.EnsureSetAnimation(CastingAnimation, false))
            {
                if (Caster.AnimationEngine.IsCurrentAnimationComplete)
                {
                    IsExecuting = false;
                }
            }
        }

        /// <summary>
        /// Returns the first non-null ally with a StatusEngine that is not already immune to both
        /// types, after granting it the missing one; when it has neither, a coin flip picks which.
        /// Allies with both, or without a StatusEngine, are skipped, and null means no one
        /// qualified.
        /// </summary>
        private Actor FoundBuffableAlly()
        {
            var allies = Caster.TargetFinder.InSightAllies;
            foreach (var ally in allies)
            {
                if (ally == null) { continue; }
                if (ally.StatusEngine != null)
                {
                    if (ally.StatusEngine.HasStatus<ImmunePhysicalDamage>() &&
                            ally.StatusEngine.HasStatus<ImmuneMagicalDamage>())
                    {
                        continue;
                    }
                    else if (ally.StatusEngine.HasStatus<ImmunePhysicalDamage>() && 
                            !ally.StatusEngine.HasStatus<ImmuneMagicalDamage>())
                    {
                        // Statuses are tagged with the caster's GameObject instance id, which is
                        // the key OnHealthZero later clears by.
                        ally.StatusEngine.AddStatus(Caster.gameObject, Caster.gameObject.GetInstanceID(), _immuneMagicDamage,
                                                    false);
                    }
                    else if (!ally.StatusEngine.HasStatus<ImmunePhysicalDamage>() &&
                            ally.StatusEngine.HasStatus<ImmuneMagicalDamage>())
                    {
                        ally.StatusEngine.AddStatus(Caster.gameObject, Caster.gameObject.GetInstanceID(), _immunePhysicsDamage,
                                                    false);
                    }
                    else
                    {
                        ally.StatusEngine.AddStatus(Caster.gameObject, Caster.gameObject.GetInstanceID(),
                                                    MathUtils.RandomBoolean(0.5f) ? _immunePhysicsDamage : _immuneMagicDamage,
                                                    false);
                    }

                    return ally;
                }
            }

            return null;
        }

        private void OnHealthZero(int id)
        {
            if (_currentAlly == null)
            {
                return;
            }

            // The ally check comes first. The ally's death only forgets it and leaves its statuses
            // in place, so the next cast can pick again.
            if (id == _currentAlly.gameObject.GetInstanceID())
            {
                _currentAlly = null;
            }
            else if (id == Caster.gameObject.GetInstanceID())
            {
                _currentAlly.StatusEngine.ClearStatuses(Caster.gameObject.GetInstanceID());
            }
        }
    }
}
