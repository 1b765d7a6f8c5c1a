/*
 * Makes the parent actor invincible behind a damage-absorbing shield and adds an armor modifier.
 * StartStatus sizes the shield, sets Health.Invincible and adds the modifier. A damresult listener
 * takes each hit on this actor off the shield. The hit that breaks the shield turns invincibility
 * off, broadcasts the excess damage as a health change and stops the status.
 */
using Framework.Attributes;
using Framework.Character;
using TelraNor.EventSystem;
using UnityEngine;

namespace Framework.Status
{
    public class DreamShield : BaseStatus
    {
        [SerializeField, Range(0,5000)]
        private float _shieldBuff;

        [SerializeField, Range(0f, 1f)]
        private float _shieldHpPercentage;

        [SerializeField]
        private ModifierData _armorBuff;

        public ModifierData ArmorBuff => _armorBuff;

        private Actor _actor;
        private float _currentShield;

        protected override void OnEnable()
        {
            base.OnEnable();
            Messenger.AddListener<Actor, Actor, float, int>("damresult", OnAfterCalculation);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            Messenger.RemoveListener<Actor, Actor, float, int>("damresult", OnAfterCalculation);
        }

        public override void StartStatus()
        {
            base.StartStatus();

            _actor = GetComponentInParent<Actor>();

            if (_actor != null)
            {
                // A percentage of zero or less means the flat value is used. Otherwise the
                // percentage of max health is used and _shieldBuff is ignored; for example, 0.2 of
                // 500 gives a 100 shield.
                if (_shieldHpPercentage <= 0f)
                {
                    _currentShield = _shieldBuff;
                }
                else
                {
                    _currentShield = _shieldHpPercentage * _actor.Health.MaxHealth;
                }

                _actor.Health.Invincible = true;
                _actor.Attribute.AddModifier(_armorBuff.AttributeName, _armorBuff.Modifier, this);
            }
        }

        public override void Execute()
        {
            base.Execute();
        }

        public override void SetActiveRenderer(bool active)
        {
            base.SetActiveRenderer(active);

            // The first child holds the visual, which is why End sets it active again after
            // SetActiveRenderer may have hidden it.
            transform.GetChild(0).gameObject.SetActive(active);
        }

        protected override void End()
        {
            base.End();

            if (_actor != null)
            {
                _actor.Health.Invincible = false;
                _actor.Attribute.RemoveModifiersFromSource(this);
                transform.GetChild(0).gameObject.SetActive(true);
            }
        }

        private void OnAfterCalculation(Actor attacker, Actor defender, float damage, int sourceSkillId)
        {
            if (defender != _actor)
            {
                return;
            }

            // A hit equal to the remaining shield is fully absorbed and leaves the status running
            // with zero shield.
            if (_currentShield >= damage)
            {
                _currentShield -= damage;
            }
            else
            {
                _actor.Health.Invincible = false;

                // hp is negative here. With 30 shield left and a 50 hit, -20 is broadcast as the
                // health change and the shield drops to 0.
                var hp = _currentShield - damage;
                _currentShield = 0f;
                Messenger.Broadcast("hchange", _actor.gameObject.GetInstanceID(), hp);
                Stop();
            }
        }
    }
}
