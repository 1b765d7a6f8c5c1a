/*
 * Reacts when an hduend message carries the parent Actor's instance id: it broadcasts conend with
 * the actor's GameObject, then spawns every prefab in _prefabs at this component's position. It
 * listens only while enabled. A missing parent Actor makes the handler do nothing, and a null
 * _prefabs array skips spawning.
 */
using UnityEngine;
using Framework.Character;
using TelraNor.EventSystem;
using TelraNor.Extensions;
using TelraNor.TaskManagement;
using TelraNor.Util;

namespace Framework.Skill
{
    public class CastOnEndDuration : MonoBehaviour
    {
        [SerializeField]
        private GameObject[] _prefabs;

        private Actor _actor;

        void Awake()
        {
            _actor = GetComponentInParent<Actor>();
        }

        void OnEnable()
        {
            Messenger.AddListener<int>("hduend", OnEndDuration);
        }

        void OnDisable()
        {
            Messenger.RemoveListener<int>("hduend", OnEndDuration);
        }

        private void OnEndDuration(int id)
        {
            if (_actor == null || id != _actor.gameObject.GetInstanceID())
                return;

            Messenger.Broadcast<GameObject>("conend", _actor.gameObject);

            if (_prefabs != null)
            {
                foreach (GameObject prefab in _prefabs)
                {
                    PoolFactory.Spawn(prefab, transform.position, Quaternion.identity);
                }
            }
        }
    }
}
