using Framework.Character;

namespace Framework.Status
{
    /// <summary>
    /// Negative status that roots the host: it cannot move, but it can still use its skills.
    /// </summary>
    public class Shackle : BaseStatus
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
                Root();
            }
        }

        public override void Execute()
        {
            base.Execute();

            if (_actor != null)
            {
                Root();
            }
        }

        protected override void End()
        {
            base.End();

            if (_actor != null)
            {
                ReleaseMovement(_actor);
            }
        }

        /// <summary>
        /// Unblocks movement only when no stun, shackle or BLOCK_MOVEMENT status is left.
        /// </summary>
        public static void ReleaseMovement(Actor actor)
        {
            StatusEngine engine = actor.StatusEngine;
            if (!engine.HasStatus<Stun>() && !engine.HasStatus<Shackle>() && !engine.HasStatusWithTag(StatusTag.BLOCK_MOVEMENT))
            {
                actor.MovementEngine.BlockMovement = false;
            }
        }

        private void Root()
        {
            _actor.MovementEngine.IsMoving = false;
            _actor.MovementEngine.BlockMovement = true;
        }
    }
}
