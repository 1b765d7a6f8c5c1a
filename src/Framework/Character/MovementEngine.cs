/*
 * Moves a character frame by frame with optional obstacle checks and stuck recovery. MoveTo and
 * MoveDirection turn the character, run a short circle cast through DetectObstacle, and step only
 * when nothing is hit. The one-slot _hits buffer links the steps: DetectObstacle or IsStuck fills
 * it, and Unstuck reads the collider left in its first slot. Unstuck therefore has to follow an
 * IsStuck call that returned true, as the base Tick arranges.
 */
using UnityEngine;

namespace Framework.Character {
    [DisallowMultipleComponent]
    public class MovementEngine : BaseMovementEngine {
        #region Private Components
        RaycastHit2D[] _hits;
        Actor _actor;
        #endregion

        float _timer;
        bool _canCheckObstacle;

        #region Customizable Variables
        [SerializeField] float _buffYMul = 1.3f;
        #endregion

        #region Configured Functions
        protected override void Awake() {
            base.Awake();
            _actor = GetComponent<Actor>();
            _hits = new RaycastHit2D[1];
        }

        #endregion

        public override bool MoveTo(Vector3 position, float speed) {
            if (BlockMovement)
                return false;

            // Returns false when Compare treats the positions as equal within 0.0001, so a
            // zero-length direction is never normalized.
            if (TelraNor.Extensions.ExtensionVector3.Compare(CachedTransform.position, position, 0.0001)) {
                return false;
            }

            if (!IsMoving)
                IsMoving = true;

            // The target is clamped to the movement bound before the direction is taken, so the
            // character heads for the nearest allowed point.
            position = Bound(position);

            CurrentDirection = Vector3.Normalize(position - CachedTransform.position);
            SyncGraphicDirection(CurrentDirection);

            if (UsingObstacleDetection && DetectObstacle(speed))
                return false;

            // MoveTowards never overshoots the target; with speed 4 and a 0.02 s frame, the step
            // is 0.08 units.
            CachedTransform.position = Vector3.MoveTowards(CachedTransform.position, position, Time.deltaTime * speed);

            return true;
        }

        public override bool MoveDirection(Vector3 direction, float speed) {
            if (BlockMovement)
                return false;

            if (TelraNor.Extensions.ExtensionVector3.Compare(direction, Vector3.zero, 0.0001)) {
                return false;
            }

            if (!IsMoving)
                IsMoving = true;

            CurrentDirection = Vector3.Normalize(direction);
            SyncGraphicDirection(CurrentDirection);

            if (UsingObstacleDetection && DetectObstacle(speed))
                return false;

            var move = CurrentDirection;
            // Vertical motion is scaled by _buffYMul. With 1.3, speed 2 and a 0.1 s frame, a
            // straight-up move covers 0.26 units, and Bound then clamps the result.
            move.y *= _buffYMul;
            CachedTransform.Translate(move * Time.deltaTime * speed, Space.World);
            Bound();

            return true;
        }

        public bool DetectObstacle(float speed) {
            _canCheckObstacle = false;
            var angle = Vector3.Angle(Vector3.right, CurrentDirection);
            // The reach is the width projected onto the move direction plus Speed/20, taken from
            // the Speed property rather than the speed argument. Width 2 and Speed 4 give 2.2 when
            // moving sideways and 0.2 when moving straight up.
            var rayDistance = Mathf.Abs(_actor.Width * Mathf.Cos((angle) * Mathf.Deg2Rad)) + (Speed / 20f);
            int nHits = Physics2D.CircleCastNonAlloc(CachedTransform.position, .1f, CurrentDirection, _hits, rayDistance, ObstacleMask);

            if (nHits > 0) {
                return true;
            }

            return false;
        }

        public override bool IsStuck() {
            if (IsMoving) {
                // While moving, this reuses the hit left by the last DetectObstacle cast instead
                // of casting again.
                for (int i = 0; i < _hits.Length; ++i) {
                    RaycastHit2D hit = _hits[i];
                    if (hit != default(RaycastHit2D)) {
                        if (hit.collider.bounds.Contains(CachedTransform.position)) {
                            return true;
                        }
                    }
                }
            } else {
                // When idle, a zero-direction cast of radius 0.1 probes for an obstacle at the
                // current spot.
                int nHits = Physics2D.CircleCastNonAlloc(CachedTransform.position, .1f, Vector3.zero, _hits, .1f, ObstacleMask);
                if (nHits > 0) {
                    for (int i = 0; i < _hits.Length; ++i) {
                        RaycastHit2D hit = _hits[i];
                        if (hit != default(RaycastHit2D)) {
                            if (hit.collider.bounds.Contains(CachedTransform.position)) {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        public override void Unstuck() {
            // Relies on the collider stored in the first slot by the preceding IsStuck call.
            var bounds = _hits[0].collider.bounds;
            var center = bounds.center;
            var currentPosition = CachedTransform.position;

            Vector3 unstuckDirection = Vector3.zero;
            Vector3 newPosition = Vector3.zero;
            if (IsMoving) {
                // While moving, it backs out along the reverse direction: it takes the point on
                // the bounds closest to a spot 10 units behind, then moves 0.3 further.
                unstuckDirection = -CurrentDirection;
                var distantCheckingP = currentPosition + (unstuckDirection * 10);

                newPosition = bounds.ClosestPoint(distantCheckingP) + (unstuckDirection * .3f);
            } else {
                var dx = currentPosition.x - center.x;
                var dy = currentPosition.y - center.y;
                float diff;

                // When idle, it pushes along the axis with the smaller offset from the collider
                // centre. E.g. centre (0,0), size (2,4) and position (0.5,1) give a push right by
                // 1.1, to x 1.6. Mathf.Sign(0) is 1, so a zero offset pushes right or up.
                if (Mathf.Abs(dx) <= Mathf.Abs(dy)) {
                    unstuckDirection = Vector3.right * Mathf.Sign(dx);
                    diff = bounds.size.x / 2f;
                } else {
                    unstuckDirection = Vector3.up * Mathf.Sign(dy);
                    diff = bounds.size.y / 2f;
                }

                unstuckDirection = Vector3.Normalize(unstuckDirection);
                newPosition = currentPosition + unstuckDirection * (diff + .1f);
            }

            // Teleport does not apply the movement bound.
            Teleport(newPosition);
        }
    }
}
