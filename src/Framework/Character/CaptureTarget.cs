/*
 * Holds one Actor captive at this object's position. Capture deactivates the actor and its line of
 * sight, hides its graphic by default and optionally puts a status on it, and Update pins the
 * actor here every frame. Release undoes all of this, and it runs when an "hzero" message carries
 * this GameObject's instance id.
 */
using UnityEngine;
using TelraNor.EventSystem;

namespace Framework.Character
{
    public class CaptureTarget : MonoBehaviour
    {
        [SerializeField]
        private GameObject _status;

        public Actor Target { get; set; }

        private Transform _trans;
        private Status.BaseStatus _statusInstance;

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
            _trans = transform;
        }

        /// <summary>
        /// Capturing a different actor first releases the current one, so at most one target is
        /// held. The status is keyed to this component's instance id.
        /// </summary>
        public void Capture(Actor actor, bool disableGraphic = true)
        {
            if (Target != null && Target != actor)
            {
                Release();
            }

            Target = actor;

            if (_status != null)
            {
                if (Target.StatusEngine != null)
                {
                    _statusInstance = Target.StatusEngine.AddStatus(gameObject, GetInstanceID(), _status, false);
                }
            }

            if (disableGraphic)
            {
                actor.SetActiveGraphic(false);
            }
            actor.SetActive(false);
            actor.SetActiveLOS(false);
        }

        public void Release()
        {
            if (Target != null)
            {
                if (_statusInstance != null)
                {
                    Target.StatusEngine.ClearStatus(_statusInstance);
                }

                // Release turns the graphic back on even when Capture left it visible. The fields
                // are cleared only after the status is removed.
                Target.SetActive(true);
                Target.SetActiveGraphic(true);
                Target.SetActiveLOS(true);

                Target = null;
                _statusInstance = null;
            }
        }

        private void OnHealthZero(int id)
        {
            if (id != gameObject.GetInstanceID())
            {
                return;
            }

            Release();
        }

        // Update is called once per frame
        void Update()
        {
            if (Target != null)
            {
                // Keep the captured target at this object's position
                Target.CachedTransform.position = _trans.position;
            }
        }
    }
}
