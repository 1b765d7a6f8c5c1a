/*
 * Reacts when an hzero message carries the parent Actor's instance id. It broadcasts ctode with
 * the actor's GameObject and casts _skill. It then spawns each effect prefab at the actor as a
 * SecondaryEffect aimed at the actor's enemy layers and activates it. Next it spawns each plain
 * prefab at this component's position and runs every task runner. The listener is added in Awake
 * and removed in OnDestroy, so it keeps reacting while this component is disabled.
 */
using UnityEngine;
using Framework.Character;
using TelraNor.EventSystem;
using TelraNor.Extensions;
using TelraNor.TaskManagement;
using TelraNor.Util;

namespace Framework.Skill
{
    public class CastOnDeath : MonoBehaviour
    {
        [SerializeField]
        private GameObject[] _effectPrefabs;

        [SerializeField]
        private GameObject[] _prefabs;

        [SerializeField]
        private TaskRunner[] _taskRunners;

        [SerializeField]
        private BaseSkill _skill;

        private Actor _actor;

        void Awake()
        {
            _actor = GetComponentInParent<Actor>();
            Messenger.AddListener<int>("hzero", OnDeath);
        }

        void OnDestroy()
        {
            Messenger.RemoveListener<int>("hzero", OnDeath);
        }

        private void OnDeath(int id)
        {
            // If no parent Actor was found in Awake, every message is ignored.
            if (_actor == null || id != _actor.gameObject.GetInstanceID())
                return;

            Messenger.Broadcast<GameObject>("ctode", _actor.gameObject);

            if (_skill != null)
                _skill.Cast();

            if (_effectPrefabs != null)
            {
                foreach (GameObject prefab in _effectPrefabs)
                {
                    var effect = PoolFactory.Spawn<SecondaryEffect>(prefab, _actor.CachedTransform.position, Quaternion.identity);
                    effect.AffectLayer = _actor.EnemyLayerMask;
                    effect.Activate();
                }
            }

            if (_prefabs != null)
            {
                foreach (GameObject prefab in _prefabs)
                {
                    PoolFactory.Spawn(prefab, transform.position, Quaternion.identity);
                }
            }

            if (_taskRunners != null)
            {
                foreach (var taskRunner in _taskRunners)
                {
                    taskRunner.RunTask();
                }
            }
        }
    }
}
