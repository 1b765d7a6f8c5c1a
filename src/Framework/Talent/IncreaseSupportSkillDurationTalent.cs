/*
 * For each active skill of every player that has an IBuffDuration component at or below it, passes
 * the configured fraction to BuffDuration.
 */
using Framework.Character;
using Framework.Skill;
using UnityEngine;

namespace Framework.Talent
{
	public class IncreaseSupportSkillDurationTalent : BaseTalent
	{
		[SerializeField]
		[Range(0, 1)]
		private float _percentage;

		public override void Begin()
		{
			base.Begin();
			foreach (var player in Players)
			{
				foreach (var skill in player.SkillEngine.ActiveSkills)
				{
					var buffSkill = skill.GetComponentInChildren<IBuffDuration>();
					if (buffSkill != null)
					{
                        buffSkill.BuffDuration(_percentage);
					}
				}
			}
		}
	}
}
