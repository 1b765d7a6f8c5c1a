/*
 * For every non-null player, adds a new AttributeDamageEffect to the damage dealer under skill -1,
 * with that player as attacker and the configured chance.
 */
using Framework.Attributes;
using Framework.Damage;
using UnityEngine;

namespace Framework.Talent
{
	public class ArmorPiercingTalent : BaseTalent
	{
		[SerializeField]
		[Range(0,1)]
		private float _chance;

		public override void Begin()
		{
			base.Begin();
			foreach (var item in Players)
			{
				if (item != null)
				{
					var dmgDealer = item.SkillEngine.GetSkillById(-1).GetComponentInChildren<DamageDealer>();
					// A fresh component per player keeps each Attacker separate.
					var effect = dmgDealer.gameObject.AddComponent<AttributeDamageEffect>();
					effect.Attacker = item;
					effect.Chance = _chance;
					dmgDealer.AddEffect(effect);
				}
			}
		}
	}
}
