/*
 * Skill that, on casting, picks one ChanceData entry at random and rolls its Chance once. On
 * success it spawns _targetNumber copies of its prefab at random points in either the local _bound
 * or the caster's movement bound, then finishes in the same call.
 */
using UnityEngine;
using Framework.Util;
using TelraNor.Util;

namespace Framework.Skill {
	public class SpawnSkill : BaseSkill
	{
		[SerializeField]
		private Bound2D _bound;
		[SerializeField, Range(0, 20)]
		private int _targetNumber = 1;
		[SerializeField]
		private ChanceData[] _prefabs;
		[SerializeField]
		private bool _forceHeroPosition;
		[SerializeField]
		private bool _global;

		protected override void OnCasting ()
		{
			base.OnCasting ();
			var randomData = _prefabs [Random.Range (0, _prefabs.Length)];
			var spawn = MathUtils.RandomBoolean (randomData.Chance);
			if (spawn) {
				for (var i = 0; i < _targetNumber; i++) {
					// With _forceHeroPosition, the second spawn goes on an enemy collider within
					// 10 units of the caster; if none is found, that spawn is skipped, not moved.
					if (_forceHeroPosition && i == 1) {
						var target = Physics2D.OverlapCircle (Caster.CachedTransform.position, 10, Caster.EnemyLayerMask);
						if (target != null) {
							PoolFactory.Spawn (randomData.Prefab, target.transform.position, Quaternion.identity);
						}
					} else {
						Vector3 position;
						if (_global) {
							position = MathUtils.RandomPointInBound2D (Caster.MovementEngine.MovementBound);
						} else {
							position = MathUtils.RandomPointInBound2D (_bound);
						}
						PoolFactory.Spawn (randomData.Prefab, position, Quaternion.identity);
					}

				}
			}
			IsExecuting = false;
		}
	}
}
