/*
 * Counts hits instead of damage: each "hit" message whose target ID matches this object removes
 * one point unless the object is invincible, so a max of 3 means three hits. The CurrentHealth
 * setter clamps the value and, once Initialized is set, broadcasts "hzero" or "hfull" once per
 * crossing.
 */
using TelraNor.EventSystem;
using UnityEngine;

namespace Framework.Character {
    public class HealthHit : IHealth {
        [SerializeField, Range(1, 1000)] float _maxHealth;
        [SerializeField] float _currentHealth;
        [SerializeField] bool _invincible;

        bool _isZero, _isFull;

        #region Properties

        public override bool Invincible { get => _invincible; set => _invincible = value; }
        public override float MaxHealth { get => _maxHealth; set => _maxHealth = value; }

        public override float CurrentHealth {
            get => _currentHealth;
            set {
                _currentHealth = value;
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

        #endregion

        /// <summary>
        /// Subscribing in OnEnable and unsubscribing in OnDisable means hits sent while the
        /// component is disabled are not counted.
        /// </summary>
        void OnEnable() {
            Messenger.AddListener<Actor, int, int>("hit", OnHit);
        }

        void OnDisable() {
            Messenger.RemoveListener<Actor, int, int>("hit", OnHit);
        }

        void OnHit(Actor attacker, int id, int idSkill) {
            // Messages for other instance IDs are ignored, and the attacker and skill ID do not
            // change the amount removed.
            if (id != gameObject.GetInstanceID() || _invincible)
                return;

            CurrentHealth -= 1;
        }
    }
}
