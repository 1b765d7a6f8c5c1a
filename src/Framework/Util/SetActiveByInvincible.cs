/*
 * Every frame, shows the target object while the health found on this object or a parent is
 * invincible, and hides it otherwise.
 */
using UnityEngine;
using Framework.Character;

namespace Framework.Util
{
    public class SetActiveByInvincible : MonoBehaviour
    {
        [SerializeField]
        private GameObject _gameObject;

        private IHealth _health;

        void Awake()
        {
            _health = GetComponentInParent<IHealth>();
        }

        void Update()
        {
            _gameObject.SetActive(_health.Invincible);
        }
    }
}
