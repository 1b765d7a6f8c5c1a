/*
 * Skill that moves the caster a set distance, either by a speed-based move or by an instant
 * teleport (_blink). OnCasting locks player input and picks the direction from movement or facing.
 * It clamps the target to the movement bound and shortens it to the first obstacle a raycast hits.
 * The move starts at once when no event name is set, or when the named Spine event fires during
 * the casting animation. OnExecuting then drives the movement, an optional hit animation after an
 * obstacle, and the end of execution, and OnExit unlocks input and returns the caster to idle.
 */
using Framework.Character;
using Framework.Skill;
using UnityEngine;
using Spine.Unity.Modules;
using Spine;
using TelraNor.Util;
using TelraNor.Extensions;
using TelraNor.Inspector;

namespace Framework.Skill
{
    public class Dash : BaseSkill
    {
        [SerializeField]
        private float _distance;
        /// <summary>
        /// When true the caster teleports on the animation event instead of moving at _speed.
        /// </summary>
        [SerializeField]
        private bool _blink;
        [SerializeField]
        [HideConditional("_blink", false)]
        private float _speed;
        /// <summary>
        /// Name of the Spine event that starts the move. An empty name starts it as soon as casting
        /// begins.
        /// </summary>
        [SerializeField]
        private string _eventName;
        [SerializeField]
        private SkeletonGhost _ghostEffect;
        [SerializeField]
        private string _hitAnimation;

        private Vector3 _destination;
        private Vector3 _startingPos;
        private MovementEngine _movementEngine;
        /// <summary>
        /// A one-element buffer, so only the first obstacle is read and no array is allocated per
        /// cast.
        /// </summary>
        private RaycastHit2D[] _hits;
        /// <summary>
        /// Set in OnCasting from the raycast. It decides whether a stopped move or a blink goes on
        /// to play _hitAnimation.
        /// </summary>
        private bool _hitObstacle;
        private bool _startDash;
        private bool _startHitAnimation;
        
        private EventData _dashEventData;
        
        protected override void Awake() {
            base.Awake();
            _movementEngine = Caster.GetComponent<MovementEngine>();
            _hits = new RaycastHit2D[1];
        }


        protected override void Start() {
            base.Start();
            _dashEventData = Caster.AnimationEngine.FindEvent(_eventName);
            // The handler is subscribed only if the event exists on the skeleton. With a name that
            // is set but not found, nothing sets _startDash, because OnCasting only does so for an
            // empty name.
            if (_dashEventData != null) {
                Caster.AnimationEngine.AnimationState.Event += OnDash;
            }

        }

        protected override void OnCasting() {
            base.OnCasting();
            // Reset on each cast because these flags keep their values from the previous dash.
            _startHitAnimation = false;
            _startDash = false;
            Caster.PlayerInput.Lock = true;
            _startingPos = Caster.CachedTransform.position;
     
            Vector3 destination = Caster.CachedTransform.position;
            // Example: moving in direction (0,1,0) with _distance 4 from (1,1,0) targets (1,5,0).
            // Standing still uses the facing direction instead.
            if (Caster.MovementEngine.IsMoving)
            {
                destination += Caster.MovementEngine.CurrentDirection * _distance;
            }
            else
            {
                destination += Caster.MovementEngine.FacingDirection * _distance;
            }
            // Cleared only after the direction above has been read from it.
            Caster.MovementEngine.IsMoving = false;
            
            destination = destination.Bound2D(Caster.MovementEngine.MovementBound);
            // The ray reaches half the caster's width beyond _distance, measured from _distance
            // rather than from the clamped target.
            float distance = _distance + Caster.Width / 2f;
            // Taken after clamping. If the target ends up at the caster's position,
            // Vector3.Normalize returns a zero vector.
            Vector2 direction = (Vector2) Vector3.Normalize(destination - Caster.CachedTransform.position);
            
            
            int hits = Physics2D.RaycastNonAlloc(Caster.CachedTransform.position, direction, _hits, distance, (int) Caster.MovementEngine.ObstacleMask);
            if (hits > 0)
            {
                // The stop point is the hit point itself, with no offset for the caster's size.
                destination = _hits[0].point;
                _hitObstacle = true;

            }
            else
            {
                _hitObstacle = false;
            }
            
            _destination = destination;
            
            if (_ghostEffect != null)
            {
                _ghostEffect.enabled = true;
            }
            
            // IsNotEmpty is negated here, so an empty event name starts the move right away.
            if (!_eventName.IsNotEmpty())
            {
                _startDash = true;
            }
        }
        
        protected override void OnExecuting() {
            base.OnExecuting();
            // Blink path: execution ends once the casting animation is set and has completed.
            if (Caster.AnimationEngine.EnsureSetAnimation(CastingAnimation, false) && _blink)
            {
                if (Caster.AnimationEngine.IsCurrentAnimationComplete)
                {
                    IsExecuting = false;
                }
            }
            
            
            
            // Move path: runs only after the move has started and before any hit animation.
            if (_startDash && !_blink && !_startHitAnimation)
            {
                bool success = _movementEngine.MoveTo(_destination, _speed);
                
                // A false result ends the move: it goes on to the hit animation if an obstacle was
                // found, and otherwise straight to the end of execution.
                if (!success)
                {
                    if (_hitObstacle)
                    {
                        _startHitAnimation = true;
                    }
                    else
                    {
                        IsExecuting = false;
                    }

                }
                else
                {
                    // This is a squared distance, compared with _distance squared to avoid a
                    // square root. For example, _distance 4 ends the move at 16 or more.
                    float percentage = Vector3.SqrMagnitude(Caster.CachedTransform.position - _startingPos);
                    if (percentage >= _distance * _distance)
                    {
                        IsExecuting = false;
                    }
                }
            }

            if (_startHitAnimation) {
                // If the hit animation cannot be set, execution ends at once.
                if (Caster.AnimationEngine.EnsureSetAnimation(_hitAnimation, false))
                {
                    if (_ghostEffect != null)
                    {
                        _ghostEffect.enabled = false;
                    }

                    if (Caster.AnimationEngine.IsCurrentAnimationComplete)
                    {
                        IsExecuting = false;
                    }
                }
                else
                {
                    IsExecuting = false;
                }
            }
            
        }
        

        protected override void OnExit() {
            base.OnExit();
     
            if (_ghostEffect != null)
            {
                _ghostEffect.enabled = false;
            }
            // Releases the input lock taken in OnCasting.
            Caster.PlayerInput.Lock = false;
            Caster.ChangeState<ActorIdleState>();

        }

        private void OnDash(TrackEntry trackEntry, Spine.Event e) {
            // Ignores other Spine events and any event fired while the casting animation is not
            // playing.
            if (_dashEventData != e.data || !Caster.AnimationEngine.IsPlaying(CastingAnimation)) {
                return;
            }
            if (_blink)
            {
                // Blink jumps in one step to the already clamped destination. The hit animation
                // follows only if an obstacle was found and a hit animation is named.
                Caster.MovementEngine.Teleport(_destination);
                if (_hitObstacle && _hitAnimation.IsNotEmpty())
                {
                    _startHitAnimation = true;
                }
            }
            else
            {
                _startDash = true;
            }
        }


    }
}
