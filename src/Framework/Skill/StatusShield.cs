/*
 * Skill that, while executing, answers "hit" messages aimed at the caster by putting its statuses
 * on the attacker. It can be limited to skill id -1 and to attackers within _radius.
 */
using UnityEngine;
using TelraNor.Util;
using TelraNor.EventSystem;
using Framework.Character;
using TelraNor.Extensions;

namespace Framework.Skill {
	public class StatusShield : BaseSkill 
	{
		[SerializeField]
		private GameObject[] _statuses;
		[SerializeField]
		private bool _onlyNormalAttack;
		[SerializeField, Range(0, 20)]
		[Header("Only set if you want to filter out of range attacker")]
		private float _radius;

		protected override void OnEnable ()
		{
			base.OnEnable ();
			Messenger.AddListener<Actor, int, int>("hit", OnHit);
		}

		protected override void OnDisable ()
		{
			base.OnDisable ();
			Messenger.RemoveListener<Actor, int, int> ("hit", OnHit);
		}

		private void OnHit(Actor attacker, int id, int idSkill) {
			if (_onlyNormalAttack && idSkill != -1) {
				return;
			}
			if (IsLocked || attacker == null || attacker.StatusEngine == null || !IsExecuting || id != Caster.gameObject.GetInstanceID()) {
				return;
			}
			if (_radius > 0) {
				// Squared distances avoid a square root; with _radius 3, an attacker 4 units away
				// gives 16 > 9 and is skipped.
				var d = Vector3.SqrMagnitude(attacker.CachedTransform.position - Caster.CachedTransform.position);
				if ( d > _radius * _radius) {
					return;
				}
			}
			if (_statuses != null) {
				attacker.StatusEngine.AddStatuses (Caster.gameObject, Caster.gameObject.GetInstanceID(), _statuses);
			}
		}
	}
}
