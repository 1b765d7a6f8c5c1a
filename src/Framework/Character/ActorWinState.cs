/*
 * Victory pose for an actor. Enter locks state transitions, stops and blocks movement, disables
 * the collider, makes health invincible, and locks input, skills and status effects before playing
 * a victory sound. Execute keeps the win animation looping, and Exit undoes each lock. Optional
 * components are null-checked on both Enter and Exit.
 */
using UnityEngine;
using TelraNor.StateMachine;
using DarkTonic.MasterAudio;

namespace Framework.Character
{
    public class ActorWinState : State<Actor>
    {
        [SerializeField]
        private string _animation;

        public ActorWinState() : base()
        {
        }

        public void PlaySoundWin()
        {
            // The integer Random.Range(0, 2) returns 0 or 1, so each of the two sound events has
            // an even chance.
            if (Random.Range(0, 2) > 0)
            {
                MasterAudio.FireCustomEvent("HeroVictory1", transform);
            }
            else
            {
                MasterAudio.FireCustomEvent("HeroVictory2", transform);
            }
        }

        public override void Enter()
        {
            base.Enter();
            machine.LockStateTransitions = true;
            machine.MovementEngine.IsMoving = false;
            machine.MovementEngine.BlockMovement = true;

            if (machine.ActorCollider != null)
            {
                machine.ActorCollider.enabled = false;
            }

            if (machine.Health != null)
            {
                machine.Health.Invincible = true;
            }

            if (machine.PlayerInput != null)
            {
                machine.PlayerInput.Lock = true;
            }

            if (machine.SkillEngine != null)
            {
                machine.SkillEngine.IsLocked = true;
                // Skills are reset only on Enter; Exit just unlocks the skill engine.
                machine.SkillEngine.ResetAllSkills();
            }

            if (machine.StatusEngine != null)
            {
                machine.StatusEngine.IsLocked = true;
            }

            PlaySoundWin();
        }

        public override void Execute()
        {
            base.Execute();
            machine.AnimationEngine.EnsureSetAnimation(_animation, true);
        }

        public override void Exit()
        {
            base.Exit();
            machine.LockStateTransitions = false;

            if (machine.ActorCollider != null)
            {
                machine.ActorCollider.enabled = true;
            }

            if (machine.Health != null)
            {
                machine.Health.Invincible = false;
            }

            if (machine.PlayerInput != null)
            {
                machine.PlayerInput.Lock = false;
            }

            if (machine.StatusEngine != null)
            {
                machine.StatusEngine.IsLocked = false;
            }

            if (machine.SkillEngine != null)
            {
                machine.SkillEngine.IsLocked = false;
            }

            // Exit lifts the movement block but does not set IsMoving back.
            machine.MovementEngine.BlockMovement = false;     
        }
    }
}
