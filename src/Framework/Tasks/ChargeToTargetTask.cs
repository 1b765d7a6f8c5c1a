/*
 * Charges the caster toward _aimPoint or the current enemy along a direction fixed at Begin. The
 * charge ends at a movement bound; with _checkingObstacle, hitting an obstacle stops the motion
 * and plays _hitAnimation once before completing.
 */
using TelraNor.Inspector;
using UnityEngine;

namespace Framework.Tasks
{
    public class ChargeToTargetTask : SkillTask
    {
        [SerializeField] private Transform _aimPoint;
        [SerializeField] private float _speed;
        [SerializeField, HideConditional("_checkingObstacle", true)] private string _hitAnimation = "hit1";
        [SerializeField] private bool _checkingObstacle;

        private Vector3 _chargeDir;
        private bool _blockByObstacle;

        public override void Begin()
        {
            base.Begin();

            _blockByObstacle = false;

            // With no enemy target the task completes at once and _chargeDir keeps its previous
            // value.
            if (!Caster.TargetFinder.CurrentTargetEnemy)
            {
                IsCompleted = true;
            }
            else if (_aimPoint != null)
            {
                // The direction is the raw offset, not normalized, and is not updated as the
                // target moves.
                _chargeDir = _aimPoint.position - Caster.CachedTransform.position;
            }
            else
            {
                _chargeDir = Caster.TargetFinder.CurrentTargetEnemy.CachedTransform.position - Caster.CachedTransform.position;
            }
        }

        public override void Run()
        {
            base.Run();

            if (_checkingObstacle)
            {
                if (_blockByObstacle)
                {
                    // Once blocked, the caster no longer moves; it plays the hit animation without
                    // looping and completes when that animation ends.
                    if (Caster.AnimationEngine.EnsureSetAnimation(_hitAnimation, false))
                    {
                        if (Caster.AnimationEngine.IsCurrentAnimationComplete)
                        {
                            IsCompleted = true;
                        }
                    }
                }
                else
                {
                    Caster.MovementEngine.MoveDirection(_chargeDir, _speed);
                    if (!Caster.MovementEngine.CheckingObstacleAhead())
                    {
                        // A false return from CheckingObstacleAhead marks the charge as blocked;
                        // movement for this frame has already been applied.
                        _blockByObstacle = true;
                    }
                    if (Caster.MovementEngine.ReachBound)
                    {
                        IsCompleted = true;
                    }
                }
            }
            else
            {
                Caster.MovementEngine.MoveDirection(_chargeDir, _speed);
                if (Caster.MovementEngine.ReachBound)
                {
                    IsCompleted = true;
                }
            }
        }
    }
}
