/*
 * Throws a lasso at the current target enemy and, on a catch, drags the target along while the
 * caster wanders. Casting faces the target and plays the casting animation. A Spine event during
 * that animation calls Throw, which tweens the projectile along a five-point spline to the
 * target's centre. When the tween finishes, a target within `_allowTargetOffset` is caught: the
 * caster gains an attribute modifier and roams random points, keeping the target within
 * `_maxDistance`, for `_lassoDuration`. On a miss, the string is reeled back to the hand bone and
 * the skill ends. OnExit clears every flag, cancels the tween, hides the visuals, removes the
 * modifier and returns the caster to its default state.
 */
using UnityEngine;
using System;

using Framework.Attributes;
using Framework.Character;
using TelraNor.Util;

using Spine;
using Spine.Unity;

namespace Framework.Skill
{
    public class LassoSkill : BaseSkill
    {
        [SerializeField] private string _handBoneName;
        [SerializeField] private Transform _rootTrans;
        [SerializeField] private Transform _firePoint;
        [SerializeField] private LineRenderer _lineRenderer;
        [SerializeField] private Transform _bulletLasso;
        [SerializeField] private SkeletonAnimation _lassoAnim;
        [SerializeField] private Transform _successLasso;
        [SerializeField] private float _lassoDuration;
        [SerializeField] [Range(0, 10)] private float _throwingDuration;
        [SerializeField] private LeanTweenType _tweeningType;
        [SerializeField] [Range(0, 10)] private float _pullingBackSpeed;
        [SerializeField] [Range(0, 10)] private float _maxDistance;
        [SerializeField] [Range(0, 10)] private float _allowTargetOffset;
        [SerializeField] private string _pullBackAnimationName;
        [SerializeField] private float _restDuration;
        [SerializeField] private ModifierData _modData;       // Using for attribute

        [SerializeField] private string _eventThrowName = "attack";
        private Actor _target;
        private Vector3 _destination;
        /// <summary>
        /// Cached event definition used to recognise the throw event among all events raised by the
        /// caster's animation state.
        /// </summary>
        private Spine.EventData _throwEventData;
        /// <summary>
        /// `_isThrowing` is set by Throw and `_reachDest` by the tween's completion. The hit test
        /// needs both, and it clears `_isThrowing` in either outcome, so it runs once per throw.
        /// </summary>
        private bool _isThrowing;
        private bool _success;
        private bool _isPullingStringBack;
        private bool _reachDest;
        /// <summary>
        /// Spline control points: start twice, a raised midpoint, and destination twice.
        /// </summary>
        private Vector3[] _pts;
        /// <summary>
        /// Kept so OnExit can cancel an in-flight tween.
        /// </summary>
        private int _tweenId;
        private Bone _handBone;
        private Vector3 _currentMoveDest;
        private bool _isMoving;
        private float _timer;
        private float _restTimer;

        protected override void Awake()
        {
            base.Awake();
            // Allocated once and refilled on every throw.
            _pts = new Vector3[5];
        }

        protected override void Start()
        {
            base.Start();
            _handBone = Caster.AnimationEngine.FindBone(_handBoneName);

            _throwEventData = Caster.AnimationEngine.FindEvent(_eventThrowName);
            if (_throwEventData != null)
            {
                // If the animation has no event with this name, no handler is attached and Throw
                // is never triggered.
                Caster.AnimationEngine.AnimationState.Event += OnThrow;
            }
        }

        protected override void OnCasting()
        {
            base.OnCasting();

            _target = Caster.TargetFinder.CurrentTargetEnemy;

            if (_target != null)
            {
                // Puts the caster in its cast state; OnExit undoes this with BackToDefaultState.
                Caster.ChangeState<ActorCastSkillState>();
                Caster.MovementEngine.SyncGraphicDirection(_target.CachedTransform.position - Caster.CachedTransform.position);
                Caster.AnimationEngine.ChangeAnimation(CastingAnimation, false);
            }
            else
            {
                // No current enemy target: the skill ends without throwing.
                IsExecuting = false;
            }
        }

        protected override void OnExit()
        {
            base.OnExit();
            _timer = 0;
            _restTimer = 0;
            _bulletLasso.gameObject.SetActive(false);
            _successLasso.gameObject.SetActive(false);
            _lineRenderer.enabled = false;
            _isThrowing = false;
            _success = false;
            _isPullingStringBack = false;
            // Cancelling prevents a late completion callback from setting `_reachDest` after the
            // skill has exited.
            LeanTween.cancel(_tweenId);
            _reachDest = false;

            // Remove modifier
            Caster.Attribute.RemoveModifier(_modData.AttributeName, _modData.Modifier);
            Caster.BackToDefaultState();
        }

        protected override void OnExecuting()
        {
            base.OnExecuting();

            if (_target != null)
            {
                // The hand bone's world position, recomputed each frame against `_rootTrans`. It
                // is both the string's origin and the point the projectile is reeled back to.
                Vector3 rootPos = _handBone.GetWorldPosition(_rootTrans);

                _lineRenderer.SetPosition(0, rootPos);
                _lineRenderer.SetPosition(1, _bulletLasso.position);

                if (_isPullingStringBack)
                {
                    // MoveTowards never overshoots and returns the target exactly once within one
                    // step, so the equality test below is reached. At speed 5 and 60 fps, the
                    // projectile moves about 0.083 units per frame.
                    _bulletLasso.position = Vector3.MoveTowards(_bulletLasso.position, rootPos, Time.deltaTime * _pullingBackSpeed);
                    if (_bulletLasso.position == rootPos)
                    {
                        _isPullingStringBack = false;
                        IsExecuting = false;
                    }
                }

                if (_isThrowing && _reachDest)
                {

                    float sqrDist = Vector3.SqrMagnitude(_target.CachedTransform.position - _bulletLasso.position);
     
                    // Catch test against the target's current position: an offset of 0.5 accepts
                    // squared distances up to 0.25.
                    if (sqrDist <= _allowTargetOffset * _allowTargetOffset)
                    {
                        _success = true;
                        _isThrowing = false;
                        _isMoving = true;
                        // First wander point, chosen at random inside the caster's movement bound.
                        _currentMoveDest = MathUtils.RandomPointInBound2D(Caster.MovementEngine.MovementBound);
                        _bulletLasso.gameObject.SetActive(false);
                        _successLasso.gameObject.SetActive(true);
                        // Scales the catch visual to the target's width.
                        _successLasso.localScale = Vector3.one * _target.Width;

                        Caster.AnimationEngine.ChangeAnimation("run", true);

                        // Add modifier to owner
                        Caster.Attribute.AddModifier(_modData.AttributeName, _modData.Modifier, this);
                    }
                    else
                    {
                        // Miss branch: it starts reeling back, and OnExecuting ends the skill once
                        // the projectile reaches the hand.
                        Caster.AnimationEngine.ChangeAnimation(_pullBackAnimationName, true);
                        _isPullingStringBack = true;
                        _isThrowing = false;
                        _lassoAnim.ChangeAnimation("thuday", true);
                    }
                }

                if (_success)
                {
                    _timer += Time.deltaTime;
                    // The lasso duration counts only from the moment of the catch.
                    if (_timer >= _lassoDuration)
                    {
                        _timer = 0;
                        IsExecuting = false;
                        return;
                    }

                    // Both the string end and the catch visual follow the target's centre while it
                    // is held.
                    _bulletLasso.position = _target.CenterPosition;
                    _successLasso.position = _target.CenterPosition;

                    // Restrict the distance to master
                    Vector3 direction = _target.CachedTransform.position - Caster.CachedTransform.position;
                    // This keeps the target on a leash. For example, with `_maxDistance` 3 and the
                    // target 5 units to the right, it is moved to 3 units right of the caster, in
                    // the same direction.
                    direction = Vector3.ClampMagnitude(direction, _maxDistance);
                    _target.CachedTransform.position = Caster.CachedTransform.position + direction;

                    if (_isMoving)
                    {
                        Caster.MovementEngine.MoveTo(_currentMoveDest);
                        // Switches to resting when the caster's position equals the chosen point
                        // exactly.
                        if (Caster.CachedTransform.position == _currentMoveDest)
                        {
                            _isMoving = false;
                            Caster.AnimationEngine.ChangeAnimation("idle", true);
                        }
                    }
                    else
                    {
                        // Resting phase: the caster stays still for `_restDuration`, then picks a
                        // new random point and runs again.
                        Caster.MovementEngine.IsMoving = false;
                        _restTimer += Time.deltaTime;
                        if (_restTimer >= _restDuration)
                        {
                            _restTimer = 0;
                            _isMoving = true;
                            Caster.AnimationEngine.ChangeAnimation("run", true);
                            _currentMoveDest = MathUtils.RandomPointInBound2D(Caster.MovementEngine.MovementBound);
                        }
                    }
                }

            }
            else
            {
                // The target was lost, so the string is hidden and the skill ends.
                _lineRenderer.enabled = false;
                IsExecuting = false;
            }
        }

        #region Logic

        private void Throw()
        {
            // Destination is fixed when the throw starts; the projectile does not follow later
            // target movement.
            _destination = _target.CenterPosition;
            // Height of the fire point above the caster's root. It is used to lift the spline's
            // middle point.
            float deltaHeight = _firePoint.position.y - Caster.CachedTransform.position.y;
            _bulletLasso.position = _firePoint.position;
            // Only the sign of the horizontal direction matters: the projectile faces fully left
            // or right, and `right` is set to the opposite of the throw direction.
            Vector3 horizontalDir = Vector3.Normalize(_destination - _firePoint.position).x >= 0 ? Vector3.right : -Vector3.right;
            horizontalDir.z = 0;
            _bulletLasso.right = -horizontalDir;
            _bulletLasso.gameObject.SetActive(true);
            _lineRenderer.enabled = true;
            _lassoAnim.ChangeAnimation("start", false);
            _isThrowing = true;

            // Doubling the end points keeps the spline anchored at its start and end.
            _pts[0] = _pts[1] = _firePoint.position;
            _pts[3] = _pts[4] = _destination;

            // Midpoint is raised to give an arc. With the fire point at y 2 and the caster at y 0,
            // deltaHeight is 2 and the midpoint sits at y 4.
            Vector3 midPoint = (_pts[0] + _pts[4]) / 2.0f;
            midPoint.z = _pts[0].z;
            midPoint.y = _pts[0].y + deltaHeight;

            _pts[2] = midPoint;

            _tweenId = LeanTween.moveSpline(_bulletLasso.gameObject, _pts, _throwingDuration).setEase(_tweeningType).setOnComplete(() =>
            {
                _reachDest = true;
            }).id;
        }

        #endregion

        #region Event Callback

        private void OnThrow(TrackEntry trackEntry, Spine.Event e)
        {
            // Ignores other events, and throw events fired while a different animation is playing.
            if (_throwEventData != e.Data || !Caster.AnimationEngine.IsPlaying(CastingAnimation))
            {
                return;
            }

            // Throw
            Throw();
        }

        #endregion
    }
}
