/*
 * Status that pauses the cooldown timer of each of the bearer's active skills that is cooling down
 * when it starts. When it ends, it resumes the timers of those skills still cooling down.
 */
using UnityEngine;
using Framework.Skill;
using DG.Tweening;
using Framework.Character;
using TelraNor.Util;

namespace Framework.Status {
	public class Break : CompositeStatus
	{
		private Actor _actor;
		public override void StartStatus ()
		{
			base.StartStatus ();
			_actor = GetComponentInParent<Actor>();
			if (_actor != null) {
				foreach( var skill in _actor.SkillEngine.ActiveSkills )
				{
					if( skill.IsCooldowning ) {
						skill.SetActiveCooldownTimer(false);
					}
				}
			}
		}

		protected override void End ()
		{
			base.End ();
			if (_actor != null) {
				foreach( var skill in _actor.SkillEngine.ActiveSkills )
				{
					if( skill.IsCooldowning ) {
						skill.SetActiveCooldownTimer(true);
					}
				}
			}
		}
	}
}
