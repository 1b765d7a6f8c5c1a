/*
 * Forces the actor carrying this status to keep attacking whoever applied it. StartStatus turns
 * off automatic retargeting, interrupts all skills, zeroes the cooldown of skill -1 and locks
 * every other active skill, then points the target finder at the actor above SourceGameObject.
 * Each Execute force-casts skill -1 while the actor is alive. End restores the default cooldown of
 * skill -1, unlocks the other skills unless a Silence status is present, and turns retargeting
 * back on.
 */
using Framework.Character;

namespace Framework.Status
{
    public class Taunt : BaseStatus
    {
        private Actor _actor;
        private Actor _target;

        public override void StartStatus()
        {
            base.StartStatus();
            _actor = GetComponentInParent<Actor>();
            if (_actor != null)
            {
                if (_actor.TargetFinder != null)
                {
                    // Turned off first so the target finder does not replace the forced target set
                    // further down.
                    _actor.TargetFinder.IsUpdatingTargetEnemy = false; 
                }

                if (_actor.SkillEngine != null)
                {
                    _actor.SkillEngine.InterrupAllSkills();
                    // A zero cooldown lets the force-cast in Execute go through on every tick.
                    _actor.SkillEngine.GetSkillById(-1).Cooldown = 0;
                    foreach (var item in _actor.SkillEngine.ActiveSkills)
                    {
                        if (item.Id != -1)
                        {
                            item.IsLocked = true;
                        }
                    }
                }

                if (SourceGameObject != null)
                {
                    // Searches parents, so the source may be a child object of the taunting actor.
                    _target = SourceGameObject.GetComponentInParent<Actor>();
                    if (_target != null && _actor.TargetFinder != null)
                    {
                        _actor.TargetFinder.CurrentTargetEnemy = _target;
                    }
                }
            }
        }

        protected override void End()
        {
            base.End();
            if (_actor != null)
            {
                if (_actor.SkillEngine != null)
                {
                    _actor.SkillEngine.GetSkillById(-1).Cooldown = _actor.SkillEngine.GetDefaultCooldown(-1);
                    // Skills stay locked while Silence is present; if StatusEngine is null they
                    // also stay locked.
                    if (_actor.StatusEngine != null && !_actor.StatusEngine.HasStatus<Silence>())
                    {
                        foreach (var item in _actor.SkillEngine.ActiveSkills)
                        {
                            if (item.Id != -1)
                            {
                                item.IsLocked = false;
                            }
                        }
                    }
                }

                if (_actor.TargetFinder != null)
                {
                    _actor.TargetFinder.IsUpdatingTargetEnemy = true;
                }                
            }
        }

        public override void Execute()
        {
            base.Execute();
            // A dead actor is skipped so it does not keep casting.
            if (_actor != null && !_actor.Die)
            {
                if (_actor.SkillEngine != null)
                {
                    _actor.SkillEngine.ForceCastSkillById(-1);
                }
            }
        }
    }
}
