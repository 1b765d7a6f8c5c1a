using Framework.Character;

namespace Framework.Status
{
    /// <summary>
    /// Marks the host as enraged; the IsRage decision moves it into ActorRageState, which does the
    /// fighting. When the rage ends the host leaves that state.
    /// </summary>
    public class Rage : BaseStatus
    {
        private Actor _actor;

        public override void StartStatus()
        {
            base.StartStatus();

            _actor = GetComponentInParent<Actor>();
        }

        protected override void End()
        {
            base.End();

            if (_actor != null && _actor.IsCurrentState<ActorRageState>())
            {
                _actor.BackToDefaultState();
            }
        }
    }
}
