/*
 * Tweens the object sideways by _distance over _duration with LeanTween. The direction depends on
 * which side of its Awake-time x it is on: at or left of it goes further left, right of it goes
 * further right. The tween ID is kept so OnDisable can cancel it.
 */
using UnityEngine;
using TelraNor.Inspector;
using UnityEngine.Events;

namespace TelraNor.Bullet2D
{
    /// <summary>
    /// RollingMovingDirection
    /// </summary>
    public class RollingMovingDirection : MonoBehaviour
    {
        [SerializeField]
        [Range(0f, 10f)]
        private float _duration;

        [SerializeField]
        [Range(0f, 10f)]
        private float _distance;

        [SerializeField]
        private UnityEvent _onComplete;

        private Transform _trans;
        private Vector3 _startPos;
        private int _id;

        #region [Unity API]

        private void OnDisable()
        {
            LeanTween.cancel(_id);
        }

        private void Awake()
        {
            _trans = transform;
            // Taken once in Awake, so a pooled object keeps comparing against its position at that
            // time.
            _startPos = _trans.position;
        }

        #endregion

        #region [Public Method]

        public void Rolling()
        {
            // For example, with start x 0 and current x 1.5, sign is 1 and the destination x is
            // 1.5 + _distance.
            var sign = _trans.position.x <= _startPos.x ? -1f : 1f;
            var dest = _trans.position + Vector3.right * sign * _distance;

            _id = LeanTween.move(gameObject, dest, _duration).setOnComplete(() =>
            {
                _onComplete.Invoke();
            }).id;
        }

        #endregion
    }
}
