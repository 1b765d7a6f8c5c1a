/*
 * On Enter, halves the cooldown of the skill with id -1 and caches its squared casting range.
 * Execute then tries to cast that skill every frame. While the skill engine is not busy, the actor
 * runs toward the current enemy until it is inside that range, then switches to idle after a short
 * delay. Exit restores the skill's default cooldown.
 */
using UnityEngine;
using TelraNor.StateMachine;

namespace Framework.Character
{
    public class ActorRageState : State<Actor>
    {
        private float _delayTimer;
        /// <summary>
        /// The value is stored squared so it can be compared with sqrMagnitude without a square
        /// root. Example: a casting range of 3 stores 9.
        /// </summary>
        private float _sqrRange;
        /// <summary>
        /// The actor must stay in range this many seconds before the idle animation plays.
        /// </summary>
        private float _delayIdle = 0.1f;

        public ActorRageState() : base()
        {
        }

        public override void Enter()
        {
            base.Enter();
            if (machine.SkillEngine != null)
            {
                machine.SkillEngine.GetSkillById(-1).Cooldown /= 2f;
                _sqrRange = machine.SkillEngine.GetSkillById(-1).CastingRange *
                    machine.SkillEngine.GetSkillById(-1).CastingRange;
            }
        }

        public override void Exit()
        {
            base.Exit();
            if (machine.SkillEngine != null)
            {
                // Exit sets the default cooldown back instead of doubling the current value, so
                // repeated Enter and Exit cycles never compound the halving.
                machine.SkillEngine.GetSkillById(-1).Cooldown =
                    machine.SkillEngine.GetDefaultCooldown(-1);
            }
        }

        public override void Execute()
        {
            base.Execute();
            machine.SkillEngine.CastSkillById(-1);
            if (!machine.SkillEngine.IsBusy)
            {
                Actor target = machine.TargetFinder.CurrentTargetEnemy;
                if (target != null)
                {
                    float sqrMagnitude = (target.CachedTransform.position - machine.CachedTransform.position).sqrMagnitude;
                    if (sqrMagnitude > _sqrRange)
                    {
                        machine.AnimationEngine.ChangeAnimation("run", true);
                        machine.MovementEngine.MoveTo(target.CachedTransform.position);
                        // Resetting the timer while out of range means each new approach waits the
                        // full _delayIdle again before playing idle.
                        _delayTimer = 0;
                    }
                    else
                    {
                        _delayTimer += Time.deltaTime;
                        if (_delayTimer >= _delayIdle)
                        {
                            machine.AnimationEngine.ChangeAnimation("idle", true);
                        }
                    }
                }
            }
        }
    }
}
