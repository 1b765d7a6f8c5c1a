/*
 * For every skill of each player other than skill -1 and not locked when Begin runs, finds its
 * damage dealer. It adds the shared damage effect, if one is set, and the configured modifier to
 * the dealer's damage source.
 */
using Framework.Attributes;
using Framework.Damage;
using Framework.Skill;
using UnityEngine;

namespace Framework.Talent
{
	public class SkillDamageTalent : BaseTalent
	{
        [SerializeField]
        private ModifierData _modData;

        [SerializeField]
        private BaseDamageEffect _damageEffect;

        public override void Begin ()
        {
            base.Begin();
			foreach (var item in Players)
			{
				foreach (var skill in item.SkillEngine.AllSkills)
				{
                    if (skill.Id != -1 && !skill.IsLocked)
					{
						// Passing true also finds dealers on inactive child objects.
						var dmgDealer = skill.GetComponentInChildren<DamageDealer>(true);
						if (dmgDealer != null)
						{
							if (_damageEffect != null)
							{
								dmgDealer.AddEffect(_damageEffect);
							}
							dmgDealer.DamageSource.AddModifier(_modData.Modifier);
						}
					}
				}
			}
        }
	}
}
