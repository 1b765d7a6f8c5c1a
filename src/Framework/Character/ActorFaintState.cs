/*
 * Puts an actor into a faint without death. Enter invokes `_onEnter`, applies `_invincible`,
 * disables line of sight, stops and blocks movement, locks and resets skills, and optionally
 * clears Die and restores full health. It then runs a task. Exit reverses these steps and stops
 * the task.
 */
using TelraNor.TaskManagement;
using UnityEngine;
using UnityEngine.Events;

namespace Framework.Character
{
    public class ActorFaintState : TelraNor.StateMachine.State<Actor>
    {
        [SerializeField]
        private bool _invincible;

        [SerializeField]
        private TaskRunner _taskRunner;

        [SerializeField]
        private UnityEvent _onEnter;

        [SerializeField]
        private UnityEvent _onExit;
        
        [SerializeField]
        private bool _resetHealth = true;

        public override void Enter()
        {
            base.Enter();
            _onEnter?.Invoke();
            machine.Health.Invincible = _invincible;
            machine.SetActiveLOS(false);
            machine.MovementEngine.BlockMovement = true;
            machine.MovementEngine.IsMoving = false;
            if (machine.SkillEngine != null)
            {
                machine.SkillEngine.IsLocked = true;
                machine.SkillEngine.ResetAllSkills();
            }
            // With `_resetHealth` false, health and Die are left as they were on entry.
            if (_resetHealth)
            {
                machine.Die = false;
                machine.Health.CurrentHealth = machine.Health.MaxHealth;
            }
          
            if (_taskRunner != null)
            {
                _taskRunner.RunTask();
            }
        }

        public override void Exit()
        {
            base.Exit();
            _onExit?.Invoke();
            machine.SetActiveLOS(true);
            // IsMoving, which Enter cleared, is not set back here.
            machine.MovementEngine.BlockMovement = false;
            if (machine.SkillEngine != null)
            {
                machine.SkillEngine.IsLocked = false;
            }
            // Invincibility is cleared on every exit, whatever `_invincible` was.
            machine.Health.Invincible = false;
            if (_taskRunner != null)
            {
                _taskRunner.StopTask();
            }
        }
    }
}
