/*
 * Zeroes this object's IHealth whenever an "endwave" message is sent, ignoring the hero list that
 * comes with it. Objects without an IHealth are left alone, and the listener is registered only
 * while the component is enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using TelraNor.EventSystem;

namespace Framework.Character
{
    public class DieOnEndWave : MonoBehaviour
    {
        private IHealth _health;

        private void OnEnable()
        {
            Messenger.AddListener<List<GameObject>>("endwave", OnEndWave);
        }

        private void OnDisable()
        {
            Messenger.RemoveListener<List<GameObject>>("endwave", OnEndWave);
        }

        private void Awake()
        {
            _health = GetComponent<IHealth>();
        }

        private void OnEndWave(List<GameObject> heroes)
        {
            if (_health != null)
            {
                _health.CurrentHealth = 0;
            }
        }
    }
}
