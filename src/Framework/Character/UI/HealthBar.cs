/*
 * Draws a health bar from the IHealth found in its parents. Each LateUpdate, two images ease
 * toward CurrentHealthPercentage at their own speeds, so a slower fading bar trails the main bar
 * after a change.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Framework.Character.UI {
    public class HealthBar : MonoBehaviour {
        [SerializeField] Image _fadingBar;
        [SerializeField] Image _healthBar;
        [SerializeField] float _fadingSpeed;
        [SerializeField] float _healthSpeed;

        IHealth _health;

        void Awake() {
            _health = GetComponentInParent<IHealth>();
            if (_fadingBar == null)
                _fadingBar = transform.Find("FadingBar").GetComponent<Image>();

            if (_healthBar == null)
                _healthBar = transform.Find("HealthBar").GetComponent<Image>();
        }

        void LateUpdate() {
            // Each frame, Lerp closes the share dt times speed of the gap, e.g. 16% of it at speed
            // 10 with a 0.016 s frame.
            _fadingBar.fillAmount = Mathf.Lerp(_fadingBar.fillAmount, _health.CurrentHealthPercentage, Time.deltaTime * _fadingSpeed);
            _healthBar.fillAmount = Mathf.Lerp(_healthBar.fillAmount, _health.CurrentHealthPercentage, Time.deltaTime * _healthSpeed);
        }
    }
}
