/*
 * A charge skill step. Begin tweens the caster along its facing for _distance, clamped by its
 * movement bound, and the tween finishing completes the task. If an enemy trigger is touched
 * first, the tween is cancelled so that completion never fires. Run then chases that enemy at
 * _followSpeed until _stickDuration seconds pass.
 */
using UnityEngine;
using TelraNor.Extensions;

namespace Framework.Character
{
    public class GhostChargeTask : Framework.Tasks.SkillTask
    {
        [SerializeField]
        private float _distance;
        [SerializeField]
        private float _chargeDuration;
        [SerializeField]
        private float _stickDuration;
        [SerializeField]
        private float _followSpeed;

        private int _tweenId;
        private Transform _target;
        private float _timer;

        public override void Begin()
        {
            base.Begin();

            _timer = 0.0f;
            _target = null;
            // With the caster at x 2 facing +x and _distance 5, dest is x 7 before Bound adjusts
            // it.
            var dest = Caster.CachedTransform.position + Caster.MovementEngine.FacingDirection * _distance;
            dest = Caster.MovementEngine.Bound(dest);
            _tweenId = Caster.MovementEngine.ForceMoveTweening(dest,
                                                                _chargeDuration,
                                                                () => IsCompleted = true,
                                                                true,
                                                                true,
                                                                LeanTweenType.linear);
        }

        public override void Run()
        {
            base.Run();

            if (_target != null)
            {
                Caster.MovementEngine.MoveTo(_target.position, _followSpeed);
                _timer += Time.deltaTime;
                if (_timer >= _stickDuration)
                {
                    _timer = 0.0f;
                    IsCompleted = true;
                }
            }
        }

        public override void End()
        {
            base.End();

            _target = null;
            // Cancelling here stops a charge that is still in flight when the task ends early.
            LeanTween.cancel(_tweenId);
        }

        void OnTriggerEnter2D(Collider2D collider)
        {
            // Only the first enemy is kept, since _target must still be null; later contacts
            // during the stick phase are ignored.
            if (Caster.EnemyLayerMask.Contains(collider.gameObject) && _target == null)
            {
                _target = collider.transform;
                Caster.Health.Invincible = false;
                LeanTween.cancel(_tweenId);
            }
        }

    }
}
