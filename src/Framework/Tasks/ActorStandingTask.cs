/*
 * Makes the caster stand still for a set time while playing a looping animation, "idle" by
 * default. Begin stops and blocks movement and switches to the empty state. End unblocks movement
 * unless a movement-blocking status remains, then returns to the default state.
 */
using Framework.Status;
using UnityEngine;

namespace Framework.Tasks
{
    public class ActorStandingTask : SkillTask
    {
        [SerializeField]
        [Range(0, 10)]
        private float _duration;

        private float _timer;

        [SerializeField]
        private string _animation = "idle";

        public override void Begin()
        {
            base.Begin();
            // Reset here so a reused task measures its duration from zero.
            _timer = 0;
            Caster.MovementEngine.IsMoving = false;
            Caster.MovementEngine.BlockMovement = true;
            Caster.ChangeToEmptyState();
        }

        public override void End()
        {
            base.End();
            if (!Caster.StatusEngine.HasStatusWithTag(StatusTag.BLOCK_MOVEMENT))
            {
                Caster.MovementEngine.BlockMovement = false;
            }
            Caster.BackToDefaultState();
        }

        public override void Run()
        {
            base.Run();
            // Time accrues only on frames where EnsureSetAnimation returns true and the current
            // animation reports complete. Frames that fail either check do not count toward
            // _duration.
            if (Caster.AnimationEngine.EnsureSetAnimation(_animation, true) && Caster.AnimationEngine.IsCurrentAnimationComplete)
            {
                _timer += Time.deltaTime;
                if (_timer >= _duration)
                {
                    _timer = 0;
                    IsCompleted = true;
                }
            }
        }
    }
}
