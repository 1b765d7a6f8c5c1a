/*
 * Tracks health and a shield for one object, driven by "hchange" messages keyed by the object's
 * instance ID. Damage drains the shield first and passes any remainder to health. Healing
 * broadcasts "buffh" and is scaled by the optional "healing mul" attribute. The CurrentHealth and
 * CurrentShield setters clamp values and broadcast zero or full messages once per crossing,
 * tracked by the _isZero/_isFull and shield flags.
 */
using TelraNor.EventSystem;
using UnityEngine;
using Framework.Attributes;

namespace Framework.Character {
    [DisallowMultipleComponent]
    public class Health : IHealth {
        [SerializeField, Range(1, 10000)] float _maxHealth;
        [SerializeField] float _currentHealth;
        [SerializeField] float _maxShield;
        [SerializeField] private float _currentShield;
        [SerializeField] bool _invincible;

        AttributeGroup _attributeGroup;

        bool _isZero, _isFull;
        bool _isShieldZero, _isShieldFull;

        #region Properties

        public override bool Invincible { get => _invincible; set => _invincible = value; }

        /// <summary>
        /// Raising the maximum also adds the same amount to current health; e.g. max 100 and
        /// current 80, set to 120, give current 100. Lowering it first clamps current health into
        /// the new range.
        /// </summary>
        public override float MaxHealth {
            get => _maxHealth;
            set {
                if (value > _maxHealth) {
                    var diff = value - _maxHealth;
                    _maxHealth = value;
                    CurrentHealth += diff;
                } else if (value < _maxHealth) {
                    CurrentHealth = Mathf.Clamp(CurrentHealth, 0, value);
                }

                _maxHealth = value;
            }
        }

        public override float CurrentHealth {
            get => _currentHealth;
            set {
                // A NaN value is dropped, so this setter leaves the stored health unchanged for
                // it.
                if (float.IsNaN(value))
                    return;

                _currentHealth = value;
                // Values at or below zero clamp to 0. "hzero" goes out only if Initialized and not
                // already at zero. _isZero is set even before initialization, so no late message
                // follows for that same drop.
                if (_currentHealth <= 0) {
                    if (Initialized && !_isZero)
                        Messenger.Broadcast("hzero", gameObject.GetInstanceID());

                    _isZero = true;
                    _currentHealth = 0;
                } else if (_currentHealth >= _maxHealth) {
                    if (Initialized && !_isFull)
                        Messenger.Broadcast("hfull", gameObject.GetInstanceID());

                    _isFull = true;
                    _currentHealth = _maxHealth;
                } else if (_currentHealth > 0 && _currentHealth < _maxHealth)
                    _isFull = _isZero = false;
            }
        }

        public override float CurrentHealthPercentage => _currentHealth / _maxHealth;

        public float CurrentShield {
            get => _currentShield;
            set {
                _currentShield = value;
                // Clamping and the message happen only while the matching flag is clear, and
                // unlike CurrentHealth they are not gated by Initialized. Both flags reset only
                // when the shield lands strictly between zero and max.
                if (!_isShieldZero && _currentShield <= 0) {
                    _isShieldZero = true;
                    _currentShield = 0;

                    Messenger.Broadcast("shzero", gameObject.GetInstanceID());
                } else if (!_isShieldFull && _currentShield >= _maxShield) {
                    _isShieldFull = true;
                    _currentShield = _maxShield;

                    Messenger.Broadcast("shfull", gameObject.GetInstanceID());
                } else if (_currentShield > 0 && _currentShield < _maxShield)
                    _isShieldFull = _isShieldZero = false;
            }
        }

        public float MaxShield { get => _maxShield; set => _maxShield = value; }

        public float CurrentShieldPercentage => _currentShield / _maxShield;

        #endregion

        void Awake() {
            _attributeGroup = GetComponent<AttributeGroup>();
            Messenger.AddListener<int, float>("hchange", OnHealthChange);
        }

        void OnDestroy() {
            Messenger.RemoveListener<int, float>("hchange", OnHealthChange);
        }

        #region Private Functions

        /// <summary>
        /// Returns the damage the shield could not absorb; e.g. shield 30 and damage 50 leave
        /// shield 0 and return 20. Damage equal to the shield also empties it and returns 0. Once
        /// _isShieldZero is set, the full damage passes through.
        /// </summary>
        float DamageShield(float damage) {
            if (_isShieldZero)
                return damage;

            if (_currentShield > damage) {
                CurrentShield -= damage;
                return 0;
            } else {
                var diff = damage - _currentShield;
                CurrentShield = 0;
                return diff;
            }
        }

        void DamageHealth(float damage) {
            CurrentHealth -= damage;
        }

        void OnHealthChange(int id, float diff) {
            if (id != gameObject.GetInstanceID())
                return;

            // && binds tighter than ||, so non-positive changes are ignored when health is already
            // zero or the object is invincible, while healing still applies in both cases.
            if (CurrentHealth <= 0 && diff <= 0 || Invincible && diff <= 0f)
                return;

            if (diff < 0) {
                DamageHealth(DamageShield(-diff));
            } else if (diff > 0) {
                // The broadcast carries the unscaled amount; with "healing mul" at 1.5, a heal of
                // 10 adds 15 health.
                Messenger.Broadcast("buffh", gameObject, diff);
                if (_attributeGroup != null && _attributeGroup.HasAttribute("healing mul"))
                    diff *= _attributeGroup.GetAttributeValue("healing mul");

                CurrentHealth += diff;
            }
        }

        #endregion
    }
}
