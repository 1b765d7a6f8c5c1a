/*
 * Links the actor that applied the status to the actor it is attached to, and stops when either
 * one reaches zero health. The hzero listener is registered only while the component is enabled
 * and compares the message's instance id with both actors. StartStatus records both actors and,
 * when a Chains effect is present, connects it between their first child transforms.
 */
using TelraNor.EventSystem;
using Framework.Character;
using Framework.Damage;
using UnityEngine;

namespace Framework.Status
{
    public class LimitDistanceLink : BaseStatus
    {
        [SerializeField]
        private float _maxDistance;

        private Actor _target;
        private Actor _owner;
        private Chains _chains;
        private float _timer;

        protected override void OnEnable()
        {
            base.OnEnable();

            Messenger.AddListener<int>("hzero", OnHealthZero);
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            Messenger.RemoveListener<int>("hzero", OnHealthZero);
        }

        protected override void Awake()
        {
            base.Awake();
        }

        public override void StartStatus()
        {
            base.StartStatus();

            _timer = 0f;

            _target = GetComponentInParent<Actor>();
            _owner = SourceGameObject.GetComponentInParent<Actor>();

            if (_target != null && _owner != null && _chains != null)
            {
                _chains.Connect(_owner.CachedTransform.GetChild(0), _target.CachedTransform.GetChild(0));
            }
        }

        protected override void End()
        {
            base.End();
        }

        public override void Execute()
        {
            base.Execute();
        }

        /// <summary>
        /// Either actor's death ends the link; the null checks cover messages that arrive before
        /// StartStatus has set the actors.
        /// </summary>
        private void OnHealthZero(int id)
        {
            if (_target != null && _target.gameObject.GetInstanceID() == id)
            {
                Stop();
            }

            if (_owner != null && _owner.gameObject.GetInstanceID() == id)
            {
                Stop();
            }
        }
    }
}
