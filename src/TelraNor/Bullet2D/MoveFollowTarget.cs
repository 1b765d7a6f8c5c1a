/*
 * Homing movement: each frame the bullet steps toward the current position of the Target taken at
 * StartMovement, at _speed units per second. It raises _onReachTarget when it gets within
 * _minDistance, or _onLostTarget when the target becomes null. The _end flag lets only one of the
 * two events fire per StartMovement.
 */
using UnityEngine;
using UnityEngine.Events;

namespace TelraNor.Bullet2D
{
    public class MoveFollowTarget : BaseBulletMovement
    {
        [SerializeField]
        private float _speed;

        [SerializeField]
        private float _minDistance;

        [SerializeField]
        private UnityEvent _onReachTarget;

        [SerializeField]
        private UnityEvent _onLostTarget;

        private Transform _trans;
        private Bullet2D _bullet;
        private Transform _target;
        /// <summary>
        /// Set once either event has fired, so later frames raise neither, even if the target is
        /// lost after being reached.
        /// </summary>
        private bool _end;

        #region [Unity API]

        private void Awake()
        {
            _bullet = GetComponent<Bullet2D>();
            _trans = transform;
        }

        #endregion

        public override void StartMovement()
        {
            base.StartMovement();

            _target = _bullet.Target;
            _end = false;
        }

        private void Update()
        {
            // Unity's null check is also true for a destroyed object, so destroying the target
            // takes the lost-target path.
            if (_target != null)
            {
                // Following continues after the reach event.
                _trans.position = Vector3.MoveTowards(_trans.position, _target.position, Time.deltaTime * _speed);

                var dist = (_trans.position - _target.position).sqrMagnitude;
                // Squared distances are compared; for example, _minDistance 0.5 gives a threshold
                // of 0.25.
                if (!_end && dist <= (_minDistance * _minDistance))
                {
                    _end = true;
                    _onReachTarget.Invoke();
                }
            }
            else
            {
                if (!_end)
                {
                    _end = true;
                    _onLostTarget.Invoke();
                }
            }
        }
    }
}
