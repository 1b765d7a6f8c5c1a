using Framework.Character;

namespace Framework.Status
{
    /// <summary>
    /// Negative status that locks every active skill except the basic attack; the lock is lifted
    /// when the last silence ends, unless a taunt still holds it.
    /// </summary>
    public class Silence : BaseStatus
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

            if (_actor != null && _actor.SkillEngine != null)
            {
                _actor.SkillEngine.SetSilence(true);
            }
        }

        protected override void End()
        {
            base.End();

            if (_actor != null && _actor.SkillEngine != null
             && !_actor.StatusEngine.HasStatus<Silence>() && !_actor.StatusEngine.HasStatus<Taunt>())
            {
                _actor.SkillEngine.SetSilence(false);
            }
        }
    }
}
