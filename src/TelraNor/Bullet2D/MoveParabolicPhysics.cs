/*
 * Launches a dynamic Rigidbody2D with a starting velocity chosen so that gravity brings it to the
 * destination after _movingDuration seconds. The collider is off during flight. When the timer
 * expires, the collider is turned back on, the body can be stopped and made kinematic, and an
 * event fires. The timer, not the actual position, decides arrival.
 */
using UnityEngine;
using TelraNor.Inspector;
using UnityEngine.Events;

namespace TelraNor.Bullet2D
{
    [RequireComponent(typeof(Rigidbody2D))]
    public class MoveParabolicPhysics : BaseBulletMovement
    {
        [SerializeField]
        [Range(0f, 10f)]
        private float _movingDuration = 1f;

        [SerializeField]
        private bool _stopWhenReachDestination = true;

        [SerializeField]
        private Transform _lookAtGraphic;

        [SerializeField]
        private UnityEvent _onReachDestinationEvent;

        private Rigidbody2D _rigidbody2D;
        private Collider2D _collider;
        private Bullet2D _bullet;
        private Transform _trans;
        private Vector2 _dest;
        private float _timer;
        private bool _reachTarget;

        #region [Unity API]

        private void Awake()
        {
            _trans = transform;
            _rigidbody2D = GetComponent<Rigidbody2D>();
            _collider = GetComponent<Collider2D>();
            _bullet = GetComponent<Bullet2D>();
        }

        #endregion

        public override void StartMovement()
        {
            base.StartMovement();

            _reachTarget = false;

            _timer = 0;

            // The destination is read once, in 2D, from the Target or else from TargetPosition.
            _dest = _bullet.Target != null ? (Vector2)_bullet.Target.position : (Vector2)_bullet.TargetPosition;

            if (_collider != null)
            {
                // The collider stays off during flight, so the bullet can only hit things after it
                // lands.
                _collider.enabled = false;
            }

            //x座標の差
            var distX = _dest.x - _trans.position.x;
            //y座標の差
            var distY = _dest.y - _trans.position.y;
            // From x = vx*T and y = vy*T - g*T^2/2, the launch angle satisfies tan = (distY +
            // g*T^2/2) / distX. 4.905 is half of 9.81, so the body lands on the destination only
            // under a gravity of 9.81 downward.
            var angle = Mathf.Atan((distY + ((4.905f) * ((_movingDuration * _movingDuration)))) / distX);

            // ジャンプする角度で飛んでいくための速さを求める
            // (これを解くのに一体どんだけ計算した事か・・・)
            var cos = Mathf.Cos(angle);
            // This makes v0x equal distX / T. For example, distX 4, distY 0 and T 1 give v0x 4 and
            // v0y 4.905, and y(1) = 4.905 - 4.905 = 0.
            var v0 = distX / (cos * _movingDuration);

            var v0x = v0 * cos;
            var v0y = v0 * Mathf.Sin(angle);

            _rigidbody2D.isKinematic = false;
            _rigidbody2D.velocity = new Vector2(v0x, v0y);
        }

        private void Update()
        {
            if (!_reachTarget)
            {
                if (_lookAtGraphic != null)
                {
                    _lookAtGraphic.LookAt2D(_dest);
                }

                _timer += Time.deltaTime;

                // Arrival is decided by elapsed time alone.
                if (_timer >= _movingDuration)
                {
                    _reachTarget = true;
                    _timer = 0;

                    if (_collider != null)
                    {
                        _collider.enabled = true;
                    }

                    // With the flag off, the body keeps falling under physics after the event.
                    if (_stopWhenReachDestination)
                    {
                        _rigidbody2D.velocity = Vector2.zero;
                        _rigidbody2D.isKinematic = true;
                    }

                    if (_onReachDestinationEvent != null)
                    {
                        _onReachDestinationEvent.Invoke();
                    }
                }
            }
        }
    }
}
