/*
 * Treats health as a countdown: while not invincible, Update removes Time.deltaTime each frame, so
 * a full bar of 5 lasts about 5 seconds. On reaching zero it sets the health of the IHealth
 * component named by _forcedZeroHealthType to zero, if that component exists. It then broadcasts
 * "hduend" followed by "hzero".
 */
using TelraNor.EventSystem;
using TypeReferences;
using UnityEngine;

namespace Framework.Character {
    public class HealthDuration : IHealth {
        [SerializeField, Range(1, 1000)] float _maxHealth;
        [SerializeField] float _currentHealth;
        [SerializeField] bool _invincible;

        bool _isZero, _isFull;

        [SerializeField, ClassImplements(typeof(IHealth))] ClassTypeReference _forcedZeroHealthType;

        IHealth _forcedZeroHealth;

        #region Properties

        public override bool Invincible { get => _invincible; set => _invincible = value; }
        public override float MaxHealth { get => _maxHealth; set => _maxHealth = value; }

        public override float CurrentHealth {
            get => _currentHealth;
            set {
                if (gameObject == null)
                    return;

                _currentHealth = value;
                // Each branch runs only on the crossing its flag records, and unlike Health these
                // messages are not gated by Initialized.
                if (!_isZero && _currentHealth <= 0) {
                    _isZero = true;
                    _currentHealth = 0;

                    if (_forcedZeroHealth != null)
                        _forcedZeroHealth.CurrentHealth = 0;

                    Messenger.Broadcast("hduend", gameObject.GetInstanceID());
                    Messenger.Broadcast("hzero", gameObject.GetInstanceID());
                } else if (!_isFull && _currentHealth >= _maxHealth) {
                    _isFull = true;
                    _currentHealth = _maxHealth;

                    Messenger.Broadcast("hfull", gameObject.GetInstanceID());
                } else if (_currentHealth > 0 && _currentHealth < _maxHealth)
                    _isFull = _isZero = false;
            }
        }

        public override float CurrentHealthPercentage => _currentHealth / _maxHealth;

        #endregion

        void Awake() {
            // The component of the configured type may be absent, leaving _forcedZeroHealth null,
            // which the setter checks before forcing it to zero.
            _forcedZeroHealth = GetComponent(_forcedZeroHealthType.Type) as IHealth;
        }

        void Update() {
            if (!_invincible)
                CurrentHealth -= Time.deltaTime;
        }
    }
}
