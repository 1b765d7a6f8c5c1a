/*
 * Reacts only to "qte" messages carrying its own id. A true value starts the task runner, and a
 * false value stops it and raises _onDeactive.
 */
using UnityEngine;
using TelraNor.EventSystem;
using UnityEngine.Events;
using TelraNor.TaskManagement;

namespace Framework.UI {
  public class QuickTimeEventUI : MonoBehaviour {
    [SerializeField] private int _id;
    [SerializeField] private TaskRunner _taskRunner;
    [SerializeField] private UnityEvent _onDeactive;

    private void OnEnable() {
      Messenger.AddListener<int, bool>("qte", OnQTE);
    }

    private void OnDisable() {
      Messenger.RemoveListener<int, bool>("qte", OnQTE);
    }

    private void OnQTE(int id, bool active) {
      if (_id != id) {
        return;
      }
      if (active) {
        _taskRunner.RunTask();
      } else {
        _taskRunner.StopTask();
        _onDeactive?.Invoke();
      }
    }
  }
}
