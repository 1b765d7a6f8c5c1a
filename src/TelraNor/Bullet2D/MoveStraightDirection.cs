/*
 * Moves the bullet in world space along the serialized _direction at _speed until Bullet2D reports
 * that it has reached its maximum distance.
 */
using TelraNor.Extensions;
using UnityEngine;
using UnityEngine.Events;

namespace TelraNor.Bullet2D
{
    public class MoveStraightDirection : BaseBulletMovement
    {
        [SerializeField]
        private float _speed;

        [SerializeField]
        private Vector3 _direction;

        private Transform _trans;
        private Bullet2D _bullet;

        #region [Unity API]

        private void Awake()
        {
            _bullet = GetComponent<Bullet2D>();
            _trans = transform;
        }

        private void Update()
        {
            if (!_bullet.ReachMaxDistance)
            {
                // _direction is not normalized, so its length scales the speed; for example,
                // (2,0,0) with _speed 3 moves 6 units per second.
                _trans.Translate(_direction * Time.deltaTime * _speed, Space.World);
            }
        }

        #endregion
    }
}
