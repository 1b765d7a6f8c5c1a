/*
 * Walks the caster to a random destination, waits there, then completes. Begin picks the
 * destination either anywhere in the movement bound or inside _localBound offset by the caster's
 * current position, then clamps it to the movement bound. Run moves the caster with the run
 * animation until its position matches the destination within 0.0001. It then switches to idle and
 * counts _standingDuration before setting IsCompleted.
 */
using TelraNor.Extensions;
using TelraNor.Util;
using UnityEngine;

namespace Framework.Tasks
{
    public class RandomMovementTask : SkillTask
    {
        [SerializeField] private bool _global = true;
        [SerializeField] private TelraNor.Util.Bound2D _localBound = null;
        [SerializeField] private float _standingDuration = 1;

        private Vector3 _destination = Vector3.zero;
        private bool _reachTarget = false;
        private float _standingTimer = 0;

        public override void Begin()
        {
            base.Begin();

            var targetPos = Vector3.zero;

            if (_global)
                targetPos = Caster.MovementEngine.MovementBound.RandomPointInBound2D();
            else
                targetPos = _localBound.RandomPointInBound2D() + Caster.CachedTransform.position;

            _destination = targetPos.Bound2D(Caster.MovementEngine.MovementBound, 1, -1, 1, -1);
            _reachTarget = false;
            _standingTimer = 0;
        }

        public override void End()
        {
            base.End();
            // End and Interrupt both restore idle, so the run animation does not stay on when the
            // task stops mid-walk.
            Caster.AnimationEngine.EnsureSetAnimation("idle", true);
        }

        public override void Interrupt()
        {
            base.Interrupt();
            Caster.AnimationEngine.EnsureSetAnimation("idle", true);
        }

        public override void Run()
        {
            base.Run();
            if (!_reachTarget)
            {
                Caster.AnimationEngine.EnsureSetAnimation("run", true);
                Caster.MovementEngine.MoveTo(_destination);

                // Arrival needs a near-exact position match, so the task stays in the moving phase
                // until MoveTo has placed the caster on the destination.
                if (Caster.CachedTransform.position.Compare(_destination, 0.0001))
                {
                    Caster.AnimationEngine.EnsureSetAnimation("idle", true);
                    _reachTarget = true;
                }
            }
            else
            {
                _standingTimer += Time.deltaTime;
                if (_standingTimer >= _standingDuration)
                {
                    _standingTimer = 0;
                    _reachTarget = false;
                    IsCompleted = true;
                }
            }
        }
    }
}
