/*
 * Spins the bullet about the world z axis while it drifts along its turning right axis, so its
 * path curls. The spin speed starts at _initRotSpeed on StartMovement and rises linearly toward
 * _targetRotSpeed.
 */
using TelraNor.Inspector;
using UnityEngine;

namespace TelraNor.Bullet2D
{
    /// <summary>
    /// SpiralMovement
    /// </summary>
    public class SpiralMovement : BaseBulletMovement
    {
        [SerializeField]
        private float _initRotSpeed = 100;

        [SerializeField]
        private float _targetRotSpeed = 300;

        [SerializeField]
        private float _lerpRotSpeed = 5f;

        [SerializeField]
        private float _outwardSpeed = 0.1f;

        private Transform _trans;
        private float _rotSpeed;

        private void Awake()
        {
            _trans = transform;
        }

        #region [Public Method]
        public override void StartMovement()
        {
            base.StartMovement();

            _rotSpeed = _initRotSpeed;
        }

        private void Update()
        {
            // The spin speed rises by _lerpRotSpeed each second; for example, 100 plus 5 per
            // second reaches 150 after 10 s and stops at the 300 cap after 40 s.
            _rotSpeed = Mathf.Clamp(_rotSpeed + _lerpRotSpeed * Time.deltaTime, _initRotSpeed, _targetRotSpeed);

            _trans.Translate(_trans.right * Time.deltaTime * _outwardSpeed, Space.World);

            // Turning about its own position rotates the bullet in place; the drift above is what
            // moves it.
            _trans.RotateAround(_trans.position, Vector3.forward, _rotSpeed * Time.deltaTime);
        }

        #endregion
    }
}
