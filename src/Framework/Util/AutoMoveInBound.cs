/*
 * Moves the object toward a random point in a bound at a fixed speed and picks a new point once it
 * arrives.
 */
using UnityEngine;
using TelraNor.Util;

namespace Framework.Util
{
    public class AutoMoveInBound : MonoBehaviour
    {
        [SerializeField]
        private float _speed;
        [SerializeField]
        private Bound2D _bounds;

        private Transform _trans;
        private Vector3 _currentDest;
        void Awake()
        {
            _trans = transform;
        }

        void Start()
        {
            _currentDest = MathUtils.RandomPointInBound2D(_bounds);
        }

        void Update()
        {
            // Exact equality works because MoveTowards lands on the target once it is within one
            // step.
            if (_trans.position == _currentDest)
            {
                _currentDest = MathUtils.RandomPointInBound2D(_bounds);
            }
            else
            {
                Vector2 destination = Vector3.MoveTowards(_trans.position, _currentDest, Time.deltaTime * _speed);
                // The position is written back through a Vector2, so its z becomes 0.
                _trans.position = destination;
            }
        }
    }
}
