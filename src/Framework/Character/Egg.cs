/*
 * Spawns one monster from a weighted prefab list and waits for a "hzero" message carrying that
 * monster's instance id. When that message arrives, it plays an optional effect at the monster,
 * teleports the captured target there, releases it and fires the end-of-lifetime event. The
 * message is heard only while this component is enabled.
 */
using TelraNor.EventSystem;
using TelraNor.Util;
using UnityEngine;
using UnityEngine.Events;

namespace Framework.Character
{
    public class Egg : MonoBehaviour
    {
        [SerializeField]
        private GameObject _releaseEffect;

        [SerializeField]
        private GameObject[] _prefabs;

        [SerializeField]
        private float[] _weights;

        [SerializeField]
        private UnityEvent _onEndLifeTime;

        private Actor _monster;

        private CaptureTarget _capturer;

        private void OnEnable()
        {
            Messenger.AddListener<int>("hzero", OnHealthZero);
        }

        private void OnDisable()
        {
            Messenger.RemoveListener<int>("hzero", OnHealthZero);
        }

        private void Awake()
        {
            _capturer = GetComponent<CaptureTarget>();
        }

        public void Spawn()
        {
            // The index comes from _weights, so _weights must line up index for index with
            // _prefabs.
            int ind = MathUtils.RandomCollectionIndexByChance(_weights);
            _monster = PoolFactory.Spawn<Actor>(_prefabs[ind], transform.position, Quaternion.identity);
        }

        private void OnHealthZero(int id)
        {
            if (_monster != null && _monster.gameObject.GetInstanceID() == id)
            {
                Vector3 monsterPosition = _monster.CachedTransform.position;
                // Clearing the reference first means a repeated message with the same id does
                // nothing.
                _monster = null;

                if (_releaseEffect != null)
                {
                    PoolFactory.Spawn(_releaseEffect, monsterPosition, Quaternion.identity);
                }

                _capturer.Target.MovementEngine.Teleport(monsterPosition);
                _capturer.Release();

                _onEndLifeTime.Invoke();
            }
        }
    }
}
