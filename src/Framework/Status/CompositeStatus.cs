/*
 * Groups several statuses so they are applied and removed together. Awake copies this status's
 * duration, duration-ignore flag and stack limit onto each sub-status. StartStatus adds each
 * sub-status to the actor's StatusEngine under this GameObject's instance id, and End clears
 * everything registered under that id.
 */
using Framework.Character;
using TelraNor.EventSystem;
using UnityEngine;

namespace Framework.Status
{
    public class CompositeStatus : BaseStatus
    {
        [SerializeField]
        private BaseStatus[] _subStatuses;

        private Actor _actor;

        public BaseStatus[] SubStatuses => _subStatuses;

        protected override void Awake()
        {
            base.Awake();

            foreach (var subStatus in _subStatuses)
            {
                subStatus.Duration = Duration;
                subStatus.IgnoreDuration = IgnoreDuration;
                subStatus.MaxStack = MaxStack;
            }
        }

        public override void StartStatus()
        {
            base.StartStatus();

            _actor = GetComponentInParent<Actor>();

            if (_actor != null)
            {
                foreach (var status in _subStatuses)
                {
                    // The same instance id is passed to ClearStatuses in End, which ties these
                    // sub-statuses to this composite.
                    _actor.StatusEngine.AddStatus(gameObject, gameObject.GetInstanceID(), status.gameObject, false);
                }
            }
        }

        protected override void End()
        {
            base.End();

            if (_actor != null)
            {
                _actor.StatusEngine.ClearStatuses(gameObject.GetInstanceID());
            }
        }
    }
}
