using Framework.Character;
using TelraNor.TaskManagement;
using UnityEngine;

namespace Framework.Tasks
{
    /// <summary>
    /// This task is used to add spawned enemies to the GameManager's enemy list
    /// </summary>
    public class AddToEnemyList : Task
    {
        [SerializeField]
        private SpawnGameObject _spawner;

        private void OnEnable()
        {
            // Adds every object the spawner reports while this component is enabled to
            // GameManager.AllEnemies, whether or not the task has begun.
            _spawner.OnSpawn += OnSpawn;
        }

        private void OnDisable()
        {
            _spawner.OnSpawn -= OnSpawn;
        }



        public override void Begin()
        {
            base.Begin();
            IsCompleted = true;
        }

        private void OnSpawn(GameObject go)
        {
            GameManager.AllEnemies.Add(go);
        }
    }
}
