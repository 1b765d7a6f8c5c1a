/*
 * Each frame, moves the bullet along its current right axis at _speed units per second in world
 * space, so rotating the object steers it; nothing here stops it.
 */
using UnityEngine;
using UnityEngine.Events;

namespace TelraNor.Bullet2D
{
    /// <summary>
    /// Move straight forward.
    /// </summary>
    public class MoveStraightForward : BaseBulletMovement
    {
        [SerializeField]
        private float _speed;

        private Transform _trans;

        private void Awake()
        {
            _trans = transform;
        }

        private void Update()
        {
            _trans.Translate(_trans.right * Time.deltaTime * _speed, Space.World);
        }
    }
}
