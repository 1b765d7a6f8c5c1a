using Framework.Character;

namespace Framework.Status
{
    /// <summary>
    /// Negative status that stops the host: running skills are interrupted, and skills and
    /// movement stay locked until the last stun ends.
    /// </summary>
    public class Stun : BaseStatus
    {
        private Actor _actor;

        protected override void Awake()
        {
            base.Awake();
            IsNegative = true;
        }

        public override void StartStatus()
        {
            base.StartStatus();

            _actor = GetComponentInParent<Actor>();

            if (_actor != null)
            {
                if (_actor.SkillEngine != null)
                {
                    _actor.SkillEngine.InterrupAllSkills();
                }
                Lock();
            }
        }

        /// <summary>
        /// Reasserted every tick, since states such as the hurt state unlock on exit.
        /// </summary>
        public override void Execute()
        {
            base.Execute();

            if (_actor != null)
            {
                Lock();
            }
        }

        protected override void End()
        {
            base.End();

            if (_actor != null && !_actor.StatusEngine.HasStatus<Stun>())
            {
                if (_actor.SkillEngine != null)
                {
                    _actor.SkillEngine.IsLocked = false;
                }
                Shackle.ReleaseMovement(_actor);
            }
        }

        private void Lock()
        {
            _actor.MovementEngine.IsMoving = false;
            _actor.MovementEngine.BlockMovement = true;
            if (_actor.SkillEngine != null)
            {
                _actor.SkillEngine.IsLocked = true;
            }
        }
    }
}
