/*
 * Gives each player a LimitUseTempAttribute effect on the damage dealer under skill -1 and resets
 * it whenever that player casts a skill. Begin copies the attacker and defender temp values from
 * the template component on this object into a new effect per player. It records each effect by
 * the player's instance id. The "cast" handler looks up the caster in that dictionary and calls
 * Reset.
 */
using TelraNor.EventSystem;
using Framework.Character;
using Framework.Damage;
using Framework.Skill;

using System.Collections.Generic;

namespace Framework.Talent
{
	public class BuffAfterUsingSkillTalent : BaseTalent
	{
        private LimitUseTempAttribute _limitUseTempAttribute;
		private Dictionary<int, LimitUseTempAttribute> _effectDict;

		private void OnEnable()
		{
			Messenger.AddListener<Actor, BaseSkill>("cast", OnCastSkill);
        }

		private void OnDisable()
		{
			Messenger.RemoveListener<Actor, BaseSkill>("cast", OnCastSkill);
        }

        private void Awake()
        {
            _limitUseTempAttribute = GetComponent<LimitUseTempAttribute>();
            _effectDict = new Dictionary<int, LimitUseTempAttribute>();
        }

		private void OnCastSkill(Actor caster, BaseSkill skill)
		{
			// Casters that are not players, or whose effect was never created, are ignored.
			if (caster == null || !Players.Contains(caster) || !_effectDict.ContainsKey(caster.gameObject.GetInstanceID()))
			{
				return;
			}
			_effectDict[caster.gameObject.GetInstanceID()].Reset();
        }

        public override void Begin()
        {
            base.Begin();
            foreach (var item in Players)
            {
                var dmgDealer = item.SkillEngine.GetSkillById(-1).GetComponentInChildren<DamageDealer>();
                var effect = dmgDealer.gameObject.AddComponent<LimitUseTempAttribute>();
                effect.AttackerTemp = _limitUseTempAttribute.AttackerTemp;
                effect.DefenderTemp = _limitUseTempAttribute.DefenderTemp;
                dmgDealer.AddEffect(effect);
                // Add throws if a player appears twice in Players or if Begin runs twice.
                _effectDict.Add(item.gameObject.GetInstanceID(), effect);
            }
        }
    }
}
