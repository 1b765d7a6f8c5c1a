/*
 * A scripted, non-physics throw. Throw works out the launch speed from the projectile range
 * formula for the set angle and gravity, splits it into horizontal and vertical parts, sets the
 * flight time as distance divided by horizontal speed, optionally turns the object toward the
 * target, and stores its rotation. Update then steps the object in that launch frame with gravity
 * pulling on the vertical part and spins it about z until the flight time runs out, then fires an
 * event. Callers must call Throw; nothing here starts it.
 */
using UnityEngine;
using TelraNor.Extensions;
using UnityEngine.Events;
using TelraNor.Inspector;

namespace TelraNor.Bullet2D
{
    public class Throwable2D : MonoBehaviour
    {
        [SerializeField]
        private float _firingAngle = 45f;

        [SerializeField]
        private float _gravity = 9.8f;

        [SerializeField]
        private float _rotationSpeed = 5f;

        [SerializeField]
        private bool _yZ;

        [SerializeField]
        private bool _lookAtDestination;

        [SerializeField]
        private UnityEvent _onReachTargetEvent;

        private Transform _trans;
        private float _vHorizontal;
        private float _vVertical;
        private float _flightDuration;
        private float _elapseTime;
        private bool _throw;
        private Quaternion _throwRotation;

        #region [Unity API]

        protected Transform CachedTransform { get { return _trans; } }

        protected virtual void Awake()
        {
            _trans = transform;
        }

        #endregion

        #region [Public Method]

        public void Throw(Vector3 targetPosition)
        {
            _elapseTime = 0;

            // Projectile
            float firingAngle = this._firingAngle;
            float target_Distance = Vector3.Distance(_trans.position, targetPosition);
            // From range R = v^2 * sin(2a) / g, this holds v squared. For example, R 9.8, angle 45
            // and g 9.8 give 96.04, so v is 9.8, each component is about 6.93, and the flight
            // takes about 1.41 s.
            float projectile_Velocity = target_Distance / (Mathf.Sin(2 * firingAngle * Mathf.Deg2Rad) / _gravity);

            // Velocity
            float Sq_Vel = Mathf.Sqrt(projectile_Velocity);

            // Horizontal velocity
            _vHorizontal = Sq_Vel * Mathf.Cos(firingAngle * Mathf.Deg2Rad);

            // Vertical velocity
            _vVertical = Sq_Vel * Mathf.Sin(firingAngle * Mathf.Deg2Rad);

            // Air time
            _flightDuration = target_Distance / _vHorizontal;

            // Do rotate
            if (_lookAtDestination)
            {
                if (_yZ)
                {
                    // In _yZ mode, local z is the horizontal axis of the arc and local y is up, so
                    // forward is aimed at the target.
                    CachedTransform.forward = Vector3.Normalize(targetPosition - CachedTransform.position);
                }
                else
                {
                    var dir = Vector3.Normalize(targetPosition - CachedTransform.position);
                    dir.z = 0;
                    // In the XY mode, local x is the horizontal axis, so right is aimed at the
                    // target in the plane.
                    CachedTransform.right = dir;
                }
            }

            // The rotation is stored before Update starts spinning the object. Without
            // _lookAtDestination, the arc follows whatever rotation the object already had and
            // covers the target distance along that axis.
            _throwRotation = CachedTransform.rotation;
            _throw = true;
        }

        #endregion

        private void Update()
        {
            if (!_throw)
                return;

            if (_elapseTime < _flightDuration)
            {
                // Translate works in the space of the rotation at throw time, so the arc follows the launch rotation.
                var throwX = _vHorizontal * Time.deltaTime;
                // Each frame's rise uses the vertical speed at the elapsed time; summed over the
                // flight this gives vV*T - g*T^2/2, which is 0 at T = 2*vV/g, the same time as
                // distance / vH.
                var throwY = (_vVertical - _gravity * _elapseTime) * Time.deltaTime;

                if (_yZ)
                {
                    _trans.Translate(_throwRotation * new Vector3(0, throwY, throwX), Space.World);
                    _trans.Rotate(Vector3.forward, _rotationSpeed * Time.deltaTime);
                }
                else
                {
                    _trans.Translate(_throwRotation * new Vector3(throwX, throwY, 0), Space.World);
                    _trans.Rotate(Vector3.forward, _rotationSpeed * Time.deltaTime);
                }

                _elapseTime += Time.deltaTime;
            }
            else
            {
                // The event fires once, on the first frame after the flight time runs out, and the
                // object stays where the last step left it.
                _throw = false;

                if (_onReachTargetEvent != null)
                {
                    _onReachTargetEvent.Invoke();
                }
            }
        }
    }
}
