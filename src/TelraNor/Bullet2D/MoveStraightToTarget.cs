/*
 * Picks a direction once at StartMovement and then moves along it in world space at _speed units
 * per second. The direction points at the owner's current target enemy, or, if there is none,
 * follows the owner's facing direction.
 */
using TelraNor.Extensions;
using UnityEngine;

namespace TelraNor.Bullet2D
{
    /// <summary>
    /// MoveStraightToTarget
    /// </summary>
    public class MoveStraightToTarget : BaseBulletMovement
    {
        [SerializeField]
        private float _speed;

        private Bullet2D _bullet;
        private Transform _trans;
        private Vector3 _dir;

        private void Awake()
        {
            _trans = transform;
            _bullet = GetComponent<Bullet2D>();
        }

        public override void StartMovement()
        {
            base.StartMovement();

            // The bullet's Owner must be assigned before StartMovement runs.
            var target = _bullet.Owner.TargetFinder.CurrentTargetEnemy;
            if (target != null)
            {
                _dir = Vector3.Normalize(target.CachedTransform.position - _trans.position);
            }
            else
            {
                _dir = _bullet.Owner.MovementEngine.FacingDirection;
            }

            // Dropping z keeps the movement in the XY plane.
            _dir.z = 0;
        }

        private void Update()
        {
            _trans.Translate(_dir * Time.deltaTime * _speed, Space.World);
        }
    }
}
