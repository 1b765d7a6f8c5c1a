/*
 * Damages the parent actor at regular intervals on behalf of the actor that applied the status.
 * StartStatus works out one fixed hit value, a flat amount plus a fraction of the target's max
 * health, and writes it into the DamageDealer. Execute adds up frame time and fires one hit each
 * time _period is reached.
 */
using Framework.Character;
using Framework.Damage;
using UnityEngine;

namespace Framework.Status
{
    public class DamageOvertime : BaseStatus
    {
        [SerializeField]
        private float _damagePerSec;

        [SerializeField, Range(0f, 1f)]
        private float _healthPercentagePerSec;

        [SerializeField]
        private DamageDealer _damageDealer;

        [SerializeField, Range(0f, 10)]
        private float _period = 1f;

        private float _timer;
        private Actor _actor;
        private Actor _owner;

        /// <summary>
        /// Instance id of the GameObject this status is parented to; it is set only when
        /// StartStatus finds an Actor.
        /// </summary>
        public int TargetId { get; private set; }

        public float Damage
        {
            get => _damagePerSec;
            set => _damagePerSec = value;
        }

        public override void StartStatus()
        {
            base.StartStatus();

            _actor = GetComponentInParent<Actor>();
            _owner = SourceGameObject.GetComponentInParent<Actor>();

            if (_actor != null)
            {
                _timer = 0f;
                TargetId = CachedTransform.parent.gameObject.GetInstanceID();

                if (_damageDealer != null)
                {
                    // This is the damage of one hit, dealt once per _period, and it is worked out
                    // only once. For example, 10 flat plus 0.05 of 400 max health gives 30 per
                    // hit.
                    var damage = _damagePerSec + _healthPercentagePerSec * _actor.Health.MaxHealth;
                    _damageDealer.DamageSource.Value = damage;
                    _damageDealer.DamageSource.CannotEvade = true;
                }
            }
        }

        public override void Execute()
        {
            base.Execute();

            _timer += Time.deltaTime;

            if (_timer >= _period)
            {
                // The timer is reset to zero rather than reduced by _period, so leftover frame
                // time is dropped.
                _timer = 0f;

                if (_damageDealer != null)
                {
                    _damageDealer.DealDamage(_owner, _actor, -999);
                }
            }
        }
    }
}
