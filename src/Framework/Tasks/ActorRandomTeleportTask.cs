/*
 * Moves the caster to a new position during a skill, either at Begin or when a named Spine
 * animation event fires. Begin stops and blocks movement. Without an event name it teleports at
 * once and completes, unless an animation is set; in that case Run plays the animation until it
 * finishes. With an event name, Start subscribes OnTeleport to the animation state's events, and
 * the move waits for that event while the animation plays. End unblocks movement unless a
 * movement-blocking status is active.
 */
using TelraNor.Extensions;
using TelraNor.Util;

using Framework.Status;
using UnityEngine;

using Spine;

namespace Framework.Tasks
{
    public class ActorRandomTeleportTask : SkillTask
    {
        [SerializeField]
        private string _animation;

        [SerializeField]
        private string _eventName;

        [SerializeField]
        private Vector3 _destination;

        [SerializeField]
        private Vector3 _offset;

        [SerializeField]
        private Bound2D _bound;

        private EventData _eventData;

        [SerializeField]
        private bool _randomPosition = true;
        
        void Start()
        {
            if (_eventName.IsNotEmpty())
            {
                _eventData = Caster.AnimationEngine.FindEvent(_eventName);
                // Subscribed once in Start, so the handler stays attached across every run of the
                // task.
                Caster.AnimationEngine.AnimationState.Event += OnTeleport;
            }
        }

        public override void Begin()
        {
            base.Begin();
            Caster.MovementEngine.IsMoving = false;
            Caster.MovementEngine.BlockMovement = true;

            // Only the no-event case moves here; otherwise the move happens in OnTeleport.
            if (!_eventName.IsNotEmpty())
            {
                Teleport();
                if (!_animation.IsNotEmpty())
                {
                    IsCompleted = true;
                }
            }
        }

        public override void End()
        {
            base.End();
            // Keeps the block while a status tagged BLOCK_MOVEMENT still applies.
            if (!Caster.StatusEngine.HasStatusWithTag(StatusTag.BLOCK_MOVEMENT))
            {
                Caster.MovementEngine.BlockMovement = false;
            }
        }

        public override void Run()
        {
            base.Run();
            if (_animation.IsNotEmpty())
            {
                // Called on every frame with looping off, so the completion check below can
                // succeed.
                Caster.AnimationEngine.ChangeAnimation(_animation, false);
                if (Caster.AnimationEngine.IsPlaying(_animation) && Caster.AnimationEngine.IsCurrentAnimationComplete)
                {
                    IsCompleted = true;
                }
            }
        }

        private void Teleport()
        {
            Vector3 destination = _destination;
            if (_randomPosition)
            {
                // In random mode the configured _destination is ignored, and a point inside the
                // caster's movement bound is used instead.
                destination = MathUtils.RandomPointInBound2D(Caster.MovementEngine.MovementBound);
            }
            // _offset is added to a local copy, so the stored field keeps its configured value.
            destination += _offset;
            Caster.CachedTransform.position = destination;
            if (Caster.TargetFinder.IgnoreBehindEnemies)
            {
                Caster.TargetFinder.IgnoringBehindEnemies();
            }
        }

        private void OnTeleport(TrackEntry trackEntry, Spine.Event e)
        {
            // Event data is compared by reference, so only the configured event, fired during the
            // configured animation, triggers the move.
            if (_eventData != e.data || !Caster.AnimationEngine.IsPlaying(_animation))
            {
                return;
            }
            Teleport();
        }
    }
}
