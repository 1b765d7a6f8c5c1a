using System;
using TelraNor.TaskManagement;
using UnityEngine;

namespace Framework.Tasks
{
    /// <summary>
    /// Spawns Prefab at this object's position, reports it through OnSpawn and completes.
    /// </summary>
    public class SpawnGameObject : Task
    {
        [SerializeField]
        private GameObject _prefab;

        public GameObject Prefab
        {
            get { return _prefab; }
        }

        public event Action<GameObject> OnSpawn;

        public override void Begin()
        {
            base.Begin();

            if (_prefab != null)
            {
                // Spawned with no rotation, whatever this object's rotation.
                GameObject go = PoolFactory.Spawn(_prefab, transform.position, Quaternion.identity);
                if (OnSpawn != null)
                {
                    OnSpawn(go);
                }
            }

            // Completes even without a prefab, so the task never waits on one. OnSpawn then never
            // fires.
            IsCompleted = true;
        }
    }
}
