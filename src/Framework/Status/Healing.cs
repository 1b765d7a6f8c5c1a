/*
 * Heals the GameObject this status is parented to at a fixed interval, by broadcasting a positive
 * hchange message with that object's instance id. The heal amount is set once in StartStatus: a
 * flat value plus a fraction of the actor's max health.
 */
using TelraNor.EventSystem;
using Framework.Character;
using UnityEngine;

namespace Framework.Status
{
    public class Healing : BaseStatus
    {
        [SerializeField]
        private float _healthFlat;

        [SerializeField, Range(0f, 1f)]
        private float _healthPercentage;

        [SerializeField, Range(0f, 10)]
        private float _period = 1f;

        private float _timer;
        private Actor _actor;
        private float _healthBuff;

        public int TargetId { get; private set; }
        public float HealthPercentage
        {
            get => _healthPercentage;
            set => _healthPercentage = value;
        }

        public float HealthFlat
        {
            get => _healthFlat;
            set => _healthFlat = value;
        }

        public override void StartStatus()
        {
            base.StartStatus();

            _actor = GetComponentInParent<Actor>();

            if (_actor != null)
            {
                // Raises the status object by the actor's height, which places it above the actor.
                var pos = CachedTransform.position;
                pos.y += _actor.Height;
                CachedTransform.position = pos;
                // For example, 20 flat plus 0.1 of 300 max health heals 50 each period. If no
                // Actor is found, _healthBuff keeps its previous value.
                _healthBuff = _healthFlat + (_healthPercentage * _actor.Health.MaxHealth);
            }

            // This is set even when no Actor is found, so the broadcast in Execute still targets
            // the parent.
            TargetId = CachedTransform.parent.gameObject.GetInstanceID();
        }

        public override void Execute()
        {
            base.Execute();

            _timer += Time.deltaTime;

            if (_timer >= _period)
            {
                _timer = 0f;

                Messenger.Broadcast("hchange", TargetId, _healthBuff);
            }
        }
    }
}
