/*
 * For every non-null player, attaches a new StatusDamageEffect to the damage dealer under skill
 * -1. The effect carries the configured status prefab and chance.
 */
using Framework.Damage;
using UnityEngine;

namespace Framework.Talent
{
	public class AttackStatusTalent : BaseTalent
	{
		[SerializeField]
		private GameObject _statusPrefab;

        [SerializeField]
        private float _chance;

        public override void Begin ()
        {
			foreach (var item in Players)
			{
				if (item != null)
				{
					var dmgDealer = item.SkillEngine.GetSkillById(-1).GetComponentInChildren<DamageDealer>();
					// Each player gets its own component, placed on the damage dealer's object.
					var effect = dmgDealer.gameObject.AddComponent<StatusDamageEffect>();
					effect.StatusPrefab = _statusPrefab;
                    effect.Chance = _chance;
                    dmgDealer.AddEffect(effect);
				}
			}
        }
	}
}
