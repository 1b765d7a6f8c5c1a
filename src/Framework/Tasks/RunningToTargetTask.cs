/*
 * Moves the caster toward its current target enemy until it is within _range and lined up
 * vertically. Begin picks a random vertical offset and adds a speed modifier, which End and
 * Interrupt remove again. While out of range, each Run walks toward the target. In range, it
 * either completes or shifts only the caster's Y: either so _aimPoint falls within the target's
 * height, or to the target's Y plus an offset. A blocked caster completes the task, and with no
 * target an AI caster that is not following raises ForceInterruptTask.
 */
using System;
using Framework.Character;
using TelraNor.EventSystem;
using TelraNor.Extensions;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Framework.Tasks
{
    public class RunningToTargetTask : SkillTask
    {
        [SerializeField]
        private string _movingAnimation;

        [SerializeField]
        private bool _loopAnimation = true;

        /// <summary>
        /// When true, reaching the vertical destination without an aim point does not complete the
        /// task, and losing the target does not force an interrupt.
        /// </summary>
        [SerializeField]
        private bool _follow;

        [SerializeField]
        private float _range;

        [SerializeField]
        private bool _completeIfInRange;

        [SerializeField]
        private float _offsetY;

        /// <summary>
        /// Spread of the random vertical offset picked in Begin; zero makes the in-range branch use
        /// the fixed _offsetY instead.
        /// </summary>
        [SerializeField]
        [Range(0, 10)]
        private float _yRandomOffset = 0.5f;

        [SerializeField]
        private Framework.Attributes.ModifierData _speedMod;

        /// <summary>
        /// Once set, Run skips all movement for the rest of this activation; Begin clears it.
        /// </summary>
        private bool _reachTarget = false;

        private float _currentOffsetY;

        [SerializeField]
        private Transform _aimPoint;

        /// <summary>
        /// Vertical distance from the caster's pivot to _aimPoint, measured once in Awake; later
        /// changes to that distance are not seen.
        /// </summary>
        private float _aimHeight;



        protected override void Awake()
        {
            base.Awake();
            if (_aimPoint != null)
            {
                _aimHeight = _aimPoint.position.y - Caster.CachedTransform.position.y;
            }
        }

        public override void Begin()
        {
            base.Begin();
            _reachTarget = false;

            // The offset's sign follows the side of y = 0 the caster is on. With a spread of 0.5,
            // a caster at y = 2 gets an offset between 0 and 0.5, and one at y = −2 gets an offset
            // between −0.5 and 0.
            if (Caster.CachedTransform.position.y >= 0)
            {
                _currentOffsetY = UnityEngine.Random.Range(0, _yRandomOffset);
            }
            else
            {
                _currentOffsetY = UnityEngine.Random.Range(-_yRandomOffset, 0);
            }

            // Added with a null source; End and Interrupt remove it by attribute name and
            // modifier.
            Caster.Attribute.AddModifier(_speedMod.AttributeName, _speedMod.Modifier, null);
        }

        public override void End()
        {
            base.End();
            Caster.MovementEngine.IsMoving = false;
            Caster.AnimationEngine.ChangeAnimation("idle", true);
            if (Caster != null) {
                Caster.Attribute.RemoveModifier(_speedMod.AttributeName, _speedMod.Modifier);
            }
        }

        public override void Interrupt()
        {
            base.Interrupt();
            Caster.MovementEngine.IsMoving = false;
            Caster.AnimationEngine.ChangeAnimation("idle", true);
            if (Caster != null)
            {
                Caster.Attribute.RemoveModifier(_speedMod.AttributeName, _speedMod.Modifier);
            }
            IsCompleted = true;
        }

        public override void Run() 
        {
            base.Run();

            // A caster whose movement is blocked ends the task instead of waiting for the block to
            // lift.
            if (Caster.MovementEngine.BlockMovement)
            {
                IsCompleted = true;
                return;
            }


            var target = Caster.TargetFinder.CurrentTargetEnemy;
            
            if (target != null)
            {
                if (!_reachTarget)
                {
                    if (_movingAnimation.IsNotEmpty())
                    {
                        Caster.AnimationEngine.EnsureSetAnimation(_movingAnimation, _loopAnimation);
                    }

                    // Facing is only changed here when EnableAI is set.
                    if (Caster.EnableAI)
                    {
                        Caster.MovementEngine.LookAt(target.CachedTransform.position);
                    }

                    Vector3 diffPos = target.CachedTransform.position - Caster.CachedTransform.position;
                    diffPos.z = 0;
                    // Squared distance in the XY plane avoids a square root: a range of 3 means a
                    // squared distance of at most 9.
                    var diffMagnitude2 = Vector3.SqrMagnitude(diffPos);
                    if (diffMagnitude2 <= _range * _range)
                    {
                        if (_completeIfInRange)
                        {
                            IsCompleted = true;
                        }
                        else
                        {
                            var destination = Caster.CachedTransform.position;

                            if (_aimPoint != null)
                            {
                                // Keeps the caster's X and sets Y so that the aim point sits
                                // _offsetY below the target's top. With target y 0, height 2, aim
                                // height 1 and offset 0.5, the caster goes to y 0.5 and the aim
                                // point to 1.5.
                                destination.y = target.CachedTransform.position.y + target.Height - _aimHeight - _offsetY;
                                Caster.MovementEngine.MoveTo(destination);
                                var aimTargetY = _aimPoint.position.y;
                                // Completes as soon as the aim point lies strictly between the
                                // target's base and top, even if the move has not finished.
                                if (aimTargetY > target.CachedTransform.position.y)
                                {
                                    if (aimTargetY < target.CachedTransform.position.y + target.Height)
                                    {
                                        _reachTarget = true;
                                        IsCompleted = true;
                                    }
                                }
                            }
                            else
                            {


                                if (_yRandomOffset > 0)
                                {
                                    // If the caster's Y is already within the spread of the
                                    // target's Y, it holds its current Y. Otherwise it heads for
                                    // the target's Y plus the offset chosen in Begin; with a
                                    // spread of 0.5 and a caster 1.0 above, it moves.
                                    var diffY = Mathf.Abs(Caster.CachedTransform.position.y - target.CachedTransform.position.y);
                                    if (diffY >= _yRandomOffset)
                                    {
                                        destination.y = target.CachedTransform.position.y + _currentOffsetY;
                                    }
                                    else
                                    {
                                        destination.y = Caster.CachedTransform.position.y;
                                    }
                                }
                                else
                                {
                                    destination.y = target.CachedTransform.position.y + _offsetY;
                                }

                                Caster.MovementEngine.MoveTo(destination);


                                if (!_follow)
                                {
                                    // Mathf.Approximately requires the caster to settle almost
                                    // exactly on the destination Y; until then the task keeps
                                    // running.
                                    if (Mathf.Approximately(Caster.CachedTransform.position.y, destination.y))
                                    {
                                        _reachTarget = true;
                                        IsCompleted = true;
                                    }
                                }
                            }

                        }
                    }
                    else
                    {
                        // Out of range, the caster heads straight for the target's position, Y
                        // included.
                        Caster.MovementEngine.MoveTo(target.CachedTransform.position);
                    }
                }

            }
            else {
                if (!_follow && Caster.EnableAI) {
                    ForceInterruptTask = true;
                }
            }
        }
    }
}
