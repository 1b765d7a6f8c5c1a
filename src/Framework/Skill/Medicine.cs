/*
 * On each cast, rolls _chanceToSpawn. On success it fires one randomly picked pill bullet from the
 * fire point toward a random spot near the caster. The skill ends on the same cast either way.
 */
using UnityEngine;
using TelraNor.Bullet2D;
using TelraNor.Util;
using TelraNor.Extensions;

namespace Framework.Skill
{
    public class Medicine : BaseSkill
    {
        [SerializeField]
        Transform _firePoint;
        [SerializeField]
        GameObject[] _pills;
        [SerializeField, Range(0, 1)]
        float _chanceToSpawn = 0.1f;
        [SerializeField, Range(0, 10)]
        float _radiusInner = 1;
        [SerializeField, Range(0, 10)]
        float _radiusOuter = 1;

        public float ChanceToSpawn
        {
            get
            {
                return _chanceToSpawn;
            }
            set
            {
                _chanceToSpawn = value;
            }
        }

        protected override void OnCasting()
        {
            base.OnCasting();

            if (_pills != null && MathUtils.RandomBoolean(_chanceToSpawn))
            {
                // The spot is chosen around the caster using the inner and outer radii, then kept
                // inside the caster's movement bound and given the fire point's depth.
                Vector3 position = MathUtils.RandomInsideCircle(Caster.CachedTransform.position, _radiusInner, _radiusOuter);
                position = MathUtils.Bound2D(position, Caster.MovementEngine.MovementBound, 0, 0, 0, 0);
                position.z = _firePoint.position.z;

                // Integer Random.Range excludes the upper bound, so any pill index can be picked.
                // _pills needs at least one entry when it is not null.
                var pill = _pills[Random.Range(0, _pills.Length)];
                var bullet = PoolFactory.Spawn<Bullet2D>(pill, _firePoint.position, Quaternion.identity);

                bullet.TargetPosition = position;
                bullet.StartBullet();
            }
            IsExecuting = false;
        }
    }
}
