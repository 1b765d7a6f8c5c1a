/*
 * Teleports the caster beside its current target enemy. The teleport happens either at once in
 * Begin or when a named Spine animation event fires while the configured animation plays. Start
 * resolves that event's data and subscribes OnTeleport to the caster's animation state. Begin
 * stops and blocks movement and turns off the target finder's IgnoreBehindEnemies flag, saving the
 * old value so End can restore it. Run keeps the animation playing, optionally faces the target,
 * and completes when the animation finishes; End unblocks movement unless a BLOCK_MOVEMENT status
 * still holds.
 */
using Framework.Character;
using Framework.Tasks;
using TelraNor.EventSystem;
using TelraNor.Extensions;
using TelraNor.Inspector;
using Spine;
using UnityEngine;

namespace Framework.Skill
{
    public class TeleporNextToEnemy : SkillTask
    {

        [SerializeField]
        private string _animation;

        [SerializeField]
        private string _eventName;

        /// <summary>
        /// When true the caster lands at the target's front, otherwise at its rear; see Teleport.
        /// </summary>
        [SerializeField]
        private bool _front = true;

        [SerializeField]
        private bool _lookAtTarget;

        private Actor _target;

        private bool _ignoreBehindEnemies;

        /// <summary>
        /// Spine event data for _eventName, compared by reference in OnTeleport to pick out the
        /// right event.
        /// </summary>
        private EventData _eventData;

        private void Start()
        {
            // With no event name no handler is subscribed, and Begin performs the teleport itself.
            if (_eventName.IsNotEmpty())
            {
                _eventData = Caster.AnimationEngine.FindEvent(_eventName);
                Caster.AnimationEngine.AnimationState.Event += OnTeleport;
            }

        }
        
        public override void Begin()
        {
            base.Begin();
            Caster.MovementEngine.IsMoving = false;
            Caster.MovementEngine.BlockMovement = true;

            _ignoreBehindEnemies = Caster.TargetFinder.IgnoreBehindEnemies;
            Caster.TargetFinder.IgnoreBehindEnemies = false;

            // Without an event the teleport happens here. If there is also no animation, Run has
            // nothing to wait for, so the task completes at once.
            if (!_eventName.IsNotEmpty())
            {
                Teleport();

                if (!_animation.IsNotEmpty())
                {
                    IsCompleted = true;
                }
            }
        }

        


        public override void Run()
        {
            base.Run();

            if (_target != null && _lookAtTarget) {
                Caster.MovementEngine.LookAt(_target.CachedTransform.position);
            }

            if (_animation.IsNotEmpty())
            {
                Caster.AnimationEngine.ChangeAnimation(_animation, false);
                if (Caster.AnimationEngine.IsPlaying(_animation))
                {
                    if (Caster.AnimationEngine.IsCurrentAnimationComplete)
                    {
                        IsCompleted = true;
                    }
                }
            }

        }

        public override void End()
        {
            base.End();
            if (!Caster.StatusEngine.HasStatusWithTag(Status.StatusTag.BLOCK_MOVEMENT))
            {
                Caster.MovementEngine.BlockMovement = false;
            }
            Caster.TargetFinder.IgnoreBehindEnemies = _ignoreBehindEnemies;
        }

        private void Teleport()
        {
            _target = Caster.TargetFinder.CurrentTargetEnemy;
            if (_target != null)
            {
                // The landing point is moved half the caster's width further along the target's
                // facing direction at the front, or against it at the rear. For example, with
                // width 2 and facing (1,0,0), front gives FrontPosition + (1,0,0) and rear gives
                // RearPosition − (1,0,0).
                Caster.MovementEngine.Teleport(_front ? _target.FrontPosition + _target.MovementEngine.FacingDirection * Caster.Width / 2 : _target.RearPosition - _target.MovementEngine.FacingDirection * Caster.Width / 2);
            }
        }

        private void OnTeleport(TrackEntry trackEntry, Spine.Event e)
        {
            // The handler receives every event on the caster's animation state, so it skips other
            // events and any raised while _animation is not playing.
            if (this._eventData != e.Data || !Caster.AnimationEngine.IsPlaying(_animation))
            {
                return;
            }

            Teleport();
        }
    }
}
