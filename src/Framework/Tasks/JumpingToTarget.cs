/*
 * Moves the caster along a LeanTween spline arc to the current enemy, or in place if there is
 * none, over _duration seconds. Begin builds the five spline points and starts the tween, whose
 * completion callback ends the task; Interrupt cancels the tween and ends the task too.
 */
using UnityEngine;

namespace Framework.Tasks
{
    public class JumpingToTarget : SkillTask
    {
        [SerializeField, Range(0, 10)] private float _duration;
        [SerializeField, Range(0, 10)] private float _height = 1f;
        [SerializeField, Range(0, 10)] private float _peakOffset = 1f;
        [SerializeField] private LeanTweenType _tweeningType = LeanTweenType.linear;

        private Vector3[] _pts;
        private int _tweenId;

        protected override void Awake()
        {
            base.Awake();
            _pts = new Vector3[5];
        }

        public override void Begin()
        {
            base.Begin();

            var targetPos = Caster.CachedTransform.position;
            if (Caster.TargetFinder.CurrentTargetEnemy != null)
            {
                targetPos = Caster.TargetFinder.CurrentTargetEnemy.CachedTransform.position;
            }

            var moveDirection = Vector3.Normalize(targetPos - Caster.CachedTransform.position);
            Caster.MovementEngine.SyncGraphicDirection(moveDirection);

            // LeanTween treats the first and last spline points as control points, so doubling
            // both ends makes the path start at the caster and finish on the target.
            _pts[0] = _pts[1] = Caster.CachedTransform.position;
            _pts[3] = _pts[4] = targetPos;

            var centerPos = (_pts[0] + _pts[4])/2;
            centerPos.z = _pts[0].z;
            // The peak sits halfway along x but _height above the start's y: a start of (0,0), a
            // target of (4,2) and a height of 1 give a peak at (2,1).
            centerPos.y = _pts[0].y + _height;
            _pts[2] = centerPos;

            _tweenId = LeanTween.moveSpline(Caster.gameObject, _pts, _duration).setEase(_tweeningType).setOnComplete(() =>
            {
                IsCompleted = true;
            }).id;
        }

        public override void Interrupt()
        {
            base.Interrupt();

            // Cancelling by the stored id stops the arc where it is, and its completion callback
            // does not run, so IsCompleted is set here instead.
            LeanTween.cancel(_tweenId);
            IsCompleted = true;
        }
    }
}
