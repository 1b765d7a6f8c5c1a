using Framework.Character;
using Framework.Skill;
using TelraNor.TaskManagement;

namespace Framework.Tasks
{
    /// <summary>
    /// A task inside a skill: Caster is the actor and Skill the skill above it.
    /// </summary>
    public abstract class SkillTask : Task
    {
        public Actor Caster { get; private set; }

        /// <summary>
        /// Null when the task is not under a skill.
        /// </summary>
        public BaseSkill Skill { get; private set; }

        /// <summary>
        /// Setting it to true stops the running skill, which interrupts this task.
        /// </summary>
        public bool ForceInterruptTask
        {
            set
            {
                if (value && Skill != null && Skill.IsExecuting)
                {
                    Skill.Stop();
                }
            }
        }

        protected override void Awake()
        {
            base.Awake();
            Caster = GetComponentInParent<Actor>();
            Skill = GetComponentInParent<BaseSkill>();
        }
    }
}
