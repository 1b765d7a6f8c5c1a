/*
 * Moves the bullet at a constant speed to a point fixed when the movement starts: the Target's
 * position at that moment, or else the bullet's own position. Once there, it sets the bullet's
 * MaxDistance to 0, so Bullet2D's next distance check runs its max-distance handling (event,
 * effect and optional despawn).
 */
using TelraNor.Extensions;
using UnityEngine;
using UnityEngine.Events;

namespace TelraNor.Bullet2D
{
    /// <summary>
    /// FixedTargetMovement
    /// </summary>
    public class FixedTargetMovement : BaseBulletMovement
    {
        [SerializeField]
        private float _speed = 10f;

        [SerializeField]
        private UnityEvent _onReachDestination;

        private Bullet2D _bullet;
        private Transform _trans;
        private Vector3 _dest;

        #region [Unity API]

        private void Awake()
        {
            _bullet = GetComponent<Bullet2D>();
            _trans = transform;
        }

        #endregion

        #region [Public Method]

        public override void StartMovement()
        {
            base.StartMovement();
            // The point is sampled once, so a moving Target is not followed; with no Target, the
            // destination is the current position and the bullet counts as arrived at once.
            _dest = _bullet.Target != null ? _bullet.Target.position : _bullet.CachedTransform.position;
            // The destination takes the bullet's own z, so depth does not affect the arrival
            // comparison.
            _dest.z = _trans.position.z;
        }

        #endregion

        private void Update()
        {
            if (_trans.position.Compare(_dest, 0.0001))
            {
                _bullet.MaxDistance = 0;
            }
            else
            {
                _trans.position = Vector3.MoveTowards(_trans.position, _dest, Time.deltaTime * _speed);

                // The reach event fires only on the frame of arrival; later frames take the first
                // branch instead.
                if (_trans.position.Compare(_dest, 0.0001))
                    _onReachDestination.Invoke();
            }
        }
    }
}
