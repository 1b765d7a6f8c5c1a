/*
 * Keeps the caster on one tagged enemy for `_duration` seconds. Each frame it asks the skill
 * engine to cast skill -1. When the engine is not busy, it moves the caster toward the target if
 * the target is beyond that skill's casting range, or switches to idle after a short wait once in
 * range. Casting halves skill -1's cooldown and caches its squared range. Exiting restores that
 * cooldown to the engine's default. Execution ends at once if no tagged enemy was found, or when
 * the duration elapses.
 */
using UnityEngine;

using TelraNor.Inspector;

namespace Framework.Skill
{
    public class FocusAttack : BaseSkill
    {
        /// <summary>
        /// Seconds the caster must stay within range before the idle animation is forced, so brief
        /// stops between moves don't flicker the animation.
        /// </summary>
        private float _delayIdle = 0.1f;

        [SerializeField] private float _duration;
        [SerializeField] [Tag] private string _targetTag;

        private float _durationTimer;
        private float _delayTimer;
        /// <summary>
        /// Squared casting range of skill -1, compared with squared distances so no square root is
        /// needed each frame.
        /// </summary>
        private float _sqrRange;
        private Character.Actor _currentTarget;

        protected override void OnCasting()
        {
            base.OnCasting();
            _durationTimer = 0;
            // The halving lasts only for this skill's run: OnExit sets the cooldown back to the
            // default value rather than doubling it. For example, a 2 s default becomes 1 s while
            // focusing, then returns to 2 s.
            Caster.SkillEngine.GetSkillById(-1).Cooldown /= 2;
            _sqrRange = Caster.SkillEngine.GetSkillById(-1).CastingRange * Caster.SkillEngine.GetSkillById(-1).CastingRange;
            _currentTarget = null;
            // Only the first non-null in-sight enemy with the configured tag is taken, in the
            // finder's list order. If none matches, `_currentTarget` stays null and the first
            // OnExecuting tick ends the skill.
            foreach (Character.Actor crtTarget in Caster.TargetFinder.InSightEnemy)
            {
                if (crtTarget != null && crtTarget.CompareTag(_targetTag))
                {
                    _currentTarget = crtTarget;
                    break;
                }
            }
        }

        protected override void OnExit()
        {
            base.OnExit();
            Caster.SkillEngine.GetSkillById(-1).Cooldown = Caster.SkillEngine.GetDefaultCooldown(-1);
        }

        protected override void OnExecuting()
        {
            base.OnExecuting();
            if (_currentTarget == null)
            {
                IsExecuting = false;
            }
            else
            {
                _durationTimer += Time.deltaTime;
                if (_durationTimer >= _duration)
                {
                    IsExecuting = false;
                }
                else
                {
                    // Requested every frame; whether skill -1 actually fires is left to the skill
                    // engine's own cooldown and busy rules.
                    Caster.SkillEngine.CastSkillById(-1);

                    // Movement and animation changes are applied only while the engine is not
                    // busy, so they are not pushed while the engine is occupied.
                    if (!Caster.SkillEngine.IsBusy)
                    {
                        float sqrDist = Vector3.SqrMagnitude(_currentTarget.CachedTransform.position - Caster.CachedTransform.position);
                        if (sqrDist > _sqrRange)
                        {
                            Caster.AnimationEngine.ChangeAnimation("run", true);
                            Caster.MovementEngine.MoveTo(_currentTarget.CachedTransform.position);
                            // Leaving range restarts the idle delay, so idle needs 0.1 s of
                            // uninterrupted time in range after each chase.
                            _delayTimer = 0;
                        }
                        else
                        {
                            _delayTimer += Time.deltaTime;
                            // At 60 frames per second, the 0.1 s delay is reached after about six
                            // frames in range.
                            if (_delayTimer >= _delayIdle)
                            {
                                Caster.AnimationEngine.ChangeAnimation("idle", true);
                            }
                        }
                    }
                    
                }
            }
        }
    }
}
