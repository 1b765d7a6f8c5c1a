/*
 * Registers the BaseDamageEffect on this talent's own object with the damage dealer under each
 * player's skill -1. All players share that one component instance.
 */
using Framework.Damage;

namespace Framework.Talent
{
    public class AttackEffectTalent : BaseTalent
    {
        public override void Begin()
        {
            base.Begin();
            var effect = GetComponent<BaseDamageEffect>();
            foreach (var item in Players)
            {
                var dmgDealer = item.SkillEngine.GetSkillById(-1).GetComponentInChildren<DamageDealer>();
                // With no effect on this object, nothing is added.
                if (effect != null)
                {
                    dmgDealer.AddEffect(effect);
                }
            }
        }
    }
}
