/*
 * Shows an actor's health as text and a fill image: Initialize binds the actor and listens for
 * changes to its hp attribute, and Update then refreshes current health every half second.
 */
using UnityEngine;
using Framework.Util;
using Framework.Character;
using UnityEngine.UI;
using TelraNor.Util;

namespace Framework.UI
{
    public class TextHealthBar : MonoBehaviour
    {
        [SerializeField]
        private Text _currentHP;
        [SerializeField]
        private Text _maxHP;
        [SerializeField]
        private Image _hpImage;

        private Actor _actor;

        private const float UpdatePeriod = 0.5f;
        private float _timer;

        public void Initialize(Actor actor)
        {
            _actor = actor;
            // The value is rounded up and used as an index into a table of number strings, so 12.3
            // shows entry 13; it must lie within the table.
            int hp = Mathf.CeilToInt(actor.Attribute.GetAttributeValue("hp"));
            _currentHP.text = Constants.NumberString1Digit[hp];
            // Both texts start from the same value, and the bar starts full.
            _maxHP.text = Constants.NumberString1Digit[hp];
            _hpImage.fillAmount = 1f;
            actor.Attribute.AddListener("hp", OnMaxHealthChange);
        }

        void OnHealthChange(int id, float diff)
        {
            // Events for any other object's instance id are ignored.
            if (_actor == null || _actor.gameObject.GetInstanceID() != id)
            {
                return;
            }
            float hp = _actor.Health.CurrentHealth;
            _currentHP.text = Constants.NumberString1Digit[Mathf.CeilToInt(hp)];
            _hpImage.fillAmount = _actor.Health.CurrentHealthPercentage;
        }

        void OnMaxHealthChange(float value)
        {
            _maxHP.text = Constants.NumberString1Digit[Mathf.CeilToInt(value)];
            _hpImage.fillAmount = _actor.Health.CurrentHealthPercentage;
        }

        void Update()
        {
            if (_actor != null)
            {
                _timer += Time.deltaTime;
                // The timer advances only once an actor is bound, so nothing is read before
                // Initialize.
                if (_timer >= UpdatePeriod)
                {
                    _timer = 0f;
                    float hp = _actor.Health.CurrentHealth;
                    _currentHP.text = Constants.NumberString1Digit[Mathf.CeilToInt(hp)];
                    _hpImage.fillAmount = _actor.Health.CurrentHealthPercentage;
                }
            }
        }
    }
}
