/*
 * Status that retaliates: while it is on an Actor, each "hit" message targeting that actor gives
 * the attacker _status, sourced from the actor. Hits can be limited to skill id -1 and to
 * attackers within _radius.
 */
using UnityEngine;
using Framework.Character;
using TelraNor.EventSystem;
using TelraNor.Util;
using TelraNor.Extensions;
using TelraNor.Attributes;

namespace Framework.Status {
	public class CauseStatusOnHit : BaseStatus
	{
		[SerializeField]
		private GameObject _status;
		[SerializeField]
		private bool _onlyNormalAttack;
		[SerializeField, Range(0, 20)]
		[Header("Only set if you want to filter out of range attacker")]
		private float _radius;

		private Actor _actor;

		protected override void OnEnable ()
		{
			base.OnEnable ();
			Messenger.AddListener<Actor, int, int> ("hit", OnHitEnemy);
		}

		protected override void OnDisable ()
		{
			base.OnDisable ();
			Messenger.RemoveListener<Actor, int, int> ("hit", OnHitEnemy);
		}

		public override void StartStatus ()
		{
			base.StartStatus ();
			_actor = GetComponentInParent<Actor>();
			if (_actor != null) {
				// The status object is raised by the actor's height, placing it over the bearer.
				var pos = CachedTransform.position;
				pos.y += _actor.Height;
				CachedTransform.position = pos;
			}
		}

		protected override void End ()
		{
			base.End ();
			// Clearing _actor makes OnHitEnemy ignore later hits, even though the listener stays
			// registered until OnDisable.
			_actor = null;
		}

		private void OnHitEnemy(Actor attacker, int targetId, int idSkill) {
			if (_onlyNormalAttack && idSkill != -1) {
				return;
			}

			if (_actor == null || targetId != _actor.gameObject.GetInstanceID()) {
				return;
			}

			if( attacker != null && attacker.StatusEngine != null ) {
				if (_radius > 0) {
					// Distances are compared squared; with _radius 2, an attacker 3 units away
					// gives 9 > 4 and is ignored.
					var d = Vector3.SqrMagnitude(attacker.CachedTransform.position - _actor.CachedTransform.position);
					if ( d > _radius * _radius) {
						return;
					}
				}
				attacker.StatusEngine.AddStatus (_actor.gameObject, _actor.gameObject.GetInstanceID(), _status, false);
			}
		}
	}
}
