/*
 * Base for passive skills. Awake marks the skill as auto-cast, passive and not locking other
 * skills. Start casts it once. After each cooldown completes, the skill is cast again only if its
 * Cooldown is greater than zero.
 */
namespace Framework.Skill
{
    public class PassiveSkill : BaseSkill
    {
        protected override void Awake()
        {
            base.Awake();
            AutoCast = true;
            IsPassive = true;
            LockOtherSkill = false;
        }

        protected override void Start()
        {
            base.Start();
            // Runs after Awake has set the passive flags, so the first cast already uses them.
            Cast();
        }

        protected override void OnCooldownComplete()
        {
            base.OnCooldownComplete();
            // With a Cooldown of 0 this does not recast, so such a skill relies on the cast from
            // Start.
            if (Cooldown > 0)
            {
                Cast();
            }
        }
    }
}
