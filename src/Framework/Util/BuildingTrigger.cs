/*
 * Runs one task runner when the player enters the trigger and another when the player leaves,
 * stopping the opposite runner first, and toggles a collider object to match; a finger-down call
 * opens the lucky wheel on the map extension.
 */
using TelraNor.TaskManagement;
using TelraNor.Extensions;
using UnityEngine;

namespace Framework.Util
{
    public class BuildingTrigger : MonoBehaviour
    {
        [SerializeField]
        private LayerMask _playerMask;
        [SerializeField]
        private LayerMask _clickMask;
        [SerializeField]
        private TaskRunner _onEnterTask;
        [SerializeField]
        private TaskRunner _onExitTask;
        [SerializeField]
        private GameObject _collider;
        [SerializeField]
        private MapExtensionController _mapExtension;

        void OnTriggerEnter2D(Collider2D other)
        {
            if (!ExtensionLayerMask.Contains(_playerMask, other.gameObject))
            {
                return;
            }

            // Stopping the exit task first keeps both runners from running at once if the player
            // re-enters before the exit task ends.
            if (_onExitTask.IsRunning)
            {
                _onExitTask.StopTask();
            }

            _onEnterTask.RunTask();
            _collider.SetActive(true);
        }

        void OnTriggerExit2D(Collider2D other)
        {
            if (!ExtensionLayerMask.Contains(_playerMask, other.gameObject))
            {
                return;
            }

            if (_onEnterTask.IsRunning)
            {
                _onEnterTask.StopTask();
            }

            _onExitTask.RunTask();
            // The collider object stays active only while the player is inside.
            _collider.SetActive(false);
        }

        public void OnFingerDown()
        {
            _mapExtension.ShowLuckyWheel();
        }
    }
}
