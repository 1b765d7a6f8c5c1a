/*
 * A task that sets the configured object's active state to the configured value and completes
 * immediately in Begin.
 */
using TelraNor.TaskManagement;
using UnityEngine;

namespace Framework.Tasks
{
    public class SetActiveGameObject : Task
    {
        [SerializeField] private GameObject _gameObject;
        [SerializeField] private bool _active;

        public override void Begin()
        {
            base.Begin();
            _gameObject.SetActive(_active);
            IsCompleted = true;
        }
    }
}
