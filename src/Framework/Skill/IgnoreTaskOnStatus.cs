/*
 * Sets _task.Ignore while the _listener GameObject holds a status of _statusType: a matching ast
 * message sets it and a matching rst message clears it. Messages for other GameObjects or types
 * are skipped, and it listens only while enabled.
 */
using Framework.Status;
using TelraNor.EventSystem;
using TelraNor.TaskManagement;
using TypeReferences;
using UnityEngine;

namespace Framework.Skill
{
    public class IgnoreTaskOnStatus : MonoBehaviour
    {
        [SerializeField]
        [ClassExtends(typeof(BaseStatus))]
        private ClassTypeReference _statusType;

        [SerializeField]
        private Task _task;

        [SerializeField]
        private GameObject _listener;

        void OnEnable()
        {
            Messenger.AddListener<GameObject, System.Type>("ast", OnAddStatus);
            Messenger.AddListener<GameObject, BaseStatus>("rst", OnRemoveStatus);
        }

        void OnDisable()
        {
            Messenger.RemoveListener<GameObject, System.Type>("ast", OnAddStatus);
            Messenger.RemoveListener<GameObject, BaseStatus>("rst", OnRemoveStatus);
        }

        private void OnAddStatus(GameObject go, System.Type type)
        {
            if (go.GetInstanceID() != _listener.GetInstanceID() || type != _statusType.Type)
                return;

            _task.Ignore = true;
        }

        private void OnRemoveStatus(GameObject go, BaseStatus status)
        {
            if (go.GetInstanceID() != _listener.GetInstanceID() || status.GetType() != _statusType.Type)
                return;

            // Any matching removal clears the flag, without checking whether the type is still
            // held.
            _task.Ignore = false;
        }
    }
}
