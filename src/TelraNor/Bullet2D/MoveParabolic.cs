/*
 * Moves the bullet along an arc from where it started toward a target point. X moves toward the
 * target x at a fixed speed; y is the straight line between start and target heights plus a
 * parabolic bump that is 0 at both ends and arcHeight at the midpoint. Arrival fires an event and,
 * if the bullet's DestroyOnImpact is set, despawns it. It is not a BaseBulletMovement, so
 * Bullet2D.StartBullet does not start it; it runs from Start and Update.
 */
using UnityEngine;
using UnityEngine.Events;

namespace TelraNor.Bullet2D
{
    /// <summary>
    /// MoveParabolic2D
    /// </summary>
    public class MoveParabolic : MonoBehaviour
    {
        [Tooltip("Horizontal speed, in units/sec")]
        public float speed = 10f;

        [Tooltip("How high the arc should be, in units")]
        public float arcHeight = 1;

        [SerializeField]
        private UnityEvent _onReachTarget;

        private Transform _trans;
        private Vector3 _startPos;
        private Vector3 _targetPos;
        private Bullet2D _bullet;
        private bool _reachTarget;
        /// <summary>
        /// Set on disable so the next Update runs Start again for the new shot.
        /// </summary>
        private bool _needsInit;

        #region [Unity API]

        private void Awake()
        {
            _trans = transform;
            _bullet = GetComponent<Bullet2D>();
        }

        /// <summary>
        /// The target is read in Start, which runs once per object. After a pooled object is
        /// disabled, Update calls Start again to read the new target and start position.
        /// </summary>
        private void Start()
        {
            _reachTarget = false;
            _startPos = transform.position;

            if (_bullet.Target != null)
            {
                _targetPos = _bullet.Target.position;
            }
            else
            {
                // With no Target, the bullet's TargetPosition is used; Bullet2D.Reset sets it to
                // zero.
                _targetPos = _bullet.TargetPosition;
            }
        }

        private void OnDisable()
        {
            _needsInit = true;
        }

        private void Update()
        {
            if (_needsInit)
            {
                _needsInit = false;
                Start();
            }

            if (!_reachTarget)
            {
                var x0 = _startPos.x;
                var x1 = _targetPos.x;
                var dist = x1 - x0;
                // A zero horizontal distance would divide by zero below, so the bullet moves
                // straight to the target instead.
                if (dist == 0)
                {
                    var straightPos = Vector3.MoveTowards(_trans.position,
                        new Vector3(x1, _targetPos.y, _trans.position.z), speed * Time.deltaTime);
                    _trans.position = straightPos;
                    // Vector3 equality allows a small tolerance, and it compares all three axes, z
                    // included.
                    if (straightPos == _targetPos)
                        Arrived();
                    return;
                }

                // X never passes x1, so the final step lands exactly on the target x.
                var nextX = Mathf.MoveTowards(_trans.position.x, x1, speed * Time.deltaTime);
                // The fraction travelled in x; for example, x0 0, x1 4 and nextX 1 give 0.25 of
                // the way from start height to target height.
                var baseY = Mathf.Lerp(_startPos.y, _targetPos.y, (nextX - x0) / (dist));
                // The product is 0 at x0 and x1; for x0 0, x1 4 and arcHeight 1, nextX 2 gives
                // (2)(-2)/(-4) = 1 and nextX 1 gives (1)(-3)/(-4) = 0.75.
                var arc = arcHeight * (nextX - x0) * (nextX - x1) / (-0.25f * dist * dist);
                var nextPos = new Vector3(nextX, baseY + arc, _trans.position.z);

                _trans.position = nextPos;

                if (nextPos == _targetPos)
                    Arrived();
            }
        }

        #endregion

        /// <summary>
        /// Sets the flag first, so Update stops moving the bullet even if it is not despawned.
        /// </summary>
        private void Arrived()
        {
            _reachTarget = true;

            if (_onReachTarget != null)
            {
                _onReachTarget.Invoke();
            }

            if (_bullet.DestroyOnImpact)
            {
                PoolFactory.Despawn(gameObject);
            }
        }

        /// <summary>
        /// Gives a z-axis rotation that turns the x axis toward forward; for example, (0,1) gives
        /// 90 degrees.
        /// </summary>
        private static Quaternion LookAt2D(Vector2 forward)
        {
            return Quaternion.Euler(0, 0, Mathf.Atan2(forward.y, forward.x) * Mathf.Rad2Deg);
        }
    }
}
