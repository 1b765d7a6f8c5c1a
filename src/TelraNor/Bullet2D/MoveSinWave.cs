/*
 * Moves a base point along the transform's right axis at _speed units per second. The rendered
 * position is that point offset along the up axis captured at start, by sin(time * _frequency) *
 * _magnitude. With _randomInRange, each StartMovement picks the frequency and magnitude from the
 * range vectors, using x as the minimum and y as the maximum.
 */
using UnityEngine;
using TelraNor.Inspector;

namespace TelraNor.Bullet2D
{
    /// <summary>
    /// MoveSinWave
    /// </summary>
    public class MoveSinWave : BaseBulletMovement
    {
        [SerializeField]
        private float _speed = 5f;

        [SerializeField]
        private float _frequency = 20f;

        [SerializeField]
        private float _magnitude = 0.5f;

        [SerializeField]
        private bool _randomInRange;

        [SerializeField]
        [HideConditional("_randomInRange", true)]
        private Vector2 _frequencyRange;

        [SerializeField]
        [HideConditional("_randomInRange", true)]
        private Vector2 _magnitudeRange;

        private Transform _trans;
        private Vector3 _axis;
        private Vector3 _pos;

        #region [Unity API]

        private void Awake()
        {
            _trans = transform;
        }

        public override void StartMovement()
        {
            base.StartMovement();

            _pos = _trans.position;
            // The wave axis is fixed at launch, while the travel direction in Update reads the
            // current right axis each frame.
            _axis = _trans.up;

            if (_randomInRange)
            {
                // This overwrites the serialized values, so the last random pick stays in place if
                // _randomInRange is later turned off.
                _frequency = Random.Range(_frequencyRange.x, _frequencyRange.y);
                _magnitude = Random.Range(_magnitudeRange.x, _magnitudeRange.y);
            }
        }

        private void Update()
        {
            _pos += _trans.right * Time.deltaTime * _speed;

            // Time.time is global, so the wave phase depends on the clock rather than on the time
            // since launch; a frequency of 20 gives a period of about 0.31 s.
            _trans.position = _pos + _axis * Mathf.Sin(Time.time * _frequency) * _magnitude;
        }

        #endregion
    }
}
