/*
 * Pulls the current enemy target in front of the caster and encloses it in a spawned CaptureTarget
 * block, if it is within _checkingRadius. With a positive _delayDisappear, the target's graphic is
 * turned off after that delay. The task completes within Begin whether or not a capture happened.
 */
using Framework.Character;
using UnityEngine;

namespace Framework.Tasks
{
    public class CaptureTargetTask : SkillTask
    {
        [SerializeField, Range(0, 10)]
        private float _checkingRadius;
        [SerializeField]
        private GameObject _blockObjectPrefab;
        [SerializeField, Range(0, 10)]
        private float _delayDisappear;

        private Actor _target;

        public override void Begin()
        {
            base.Begin();

            _target = Caster.TargetFinder.CurrentTargetEnemy;
            if (_target != null)
            {
                var dist = (_target.CachedTransform.position - Caster.CachedTransform.position).sqrMagnitude;
                // Squared lengths are compared: a radius of 3 reaches a target 3 units away.
                if (dist <= _checkingRadius * _checkingRadius)
                {
                    // The target is moved first, so the block spawns at the target's new position
                    // in front of the caster.
                    _target.MovementEngine.Teleport(Caster.FrontPosition);
                    var block = PoolFactory.Spawn<CaptureTarget>(_blockObjectPrefab, _target.CachedTransform.position, Quaternion.identity);

                    if (_delayDisappear > 0)
                    {
                        block.Capture(_target, false);
                        // The closure keeps this local copy, so a later Begin that reassigns
                        // _target does not change which actor the delayed call hides; the copy is
                        // checked for null again when the delay elapses.
                        var capturedTarget = _target;
                        LeanTween.delayedCall(_delayDisappear, () =>
                        {
                            if (capturedTarget != null)
                            {
                                capturedTarget.SetActiveGraphic(false);
                            }
                        });
                    }
                    else
                    {
                        // With no delay, Capture is called with true and no delayed hide is
                        // scheduled.
                        block.Capture(_target, true);
                    }
                }
            }

            IsCompleted = true;
        }
    }
}
