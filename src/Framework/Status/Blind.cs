/*
 * Status that, while active, adds its required TemporaryAttributeEffect to the DamageDealer under
 * the bearer's skill with id -1, and removes it on End.
 */
using Framework.Character;
using Framework.Damage;
using UnityEngine;

namespace Framework.Status {
	[RequireComponent (typeof(TemporaryAttributeEffect))]
	public class Blind : BaseStatus 
	{
		private TemporaryAttributeEffect _tempEffect;
		private DamageDealer _damageDealer;
		private Actor _actor;

		protected override void Awake ()
		{
			base.Awake ();
			_tempEffect = GetComponent<TemporaryAttributeEffect> ();
		}

		public override void StartStatus ()
		{
			base.StartStatus ();
			_actor = GetComponentInParent<Actor> ();
			if (_actor != null && _actor.SkillEngine != null) {
				// The dealer is looked up at start and kept, so End removes the effect from that
				// same dealer.
				_damageDealer = _actor.SkillEngine.GetSkillById (-1).GetComponentInChildren<DamageDealer> ();
				_damageDealer.AddEffect (_tempEffect);
			}
		}

		protected override void End ()
		{
			base.End ();
			if (_actor != null && _damageDealer != null) {
				_damageDealer.RemoveEffect (_tempEffect);
			}

		}
	}
}
