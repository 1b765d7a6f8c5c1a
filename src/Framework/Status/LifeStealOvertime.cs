/*
 * Links the actor that applied the status to the actor it is attached to, and moves health from
 * the target to the owner once per second. StartStatus connects a Chains effect between the first
 * child transforms of both actors. Execute stops the status once they are at least _maxDistance
 * apart; otherwise it broadcasts a negative hchange for the target and a positive one for the
 * owner. End disconnects the chain and drops both references, and an hzero message for either
 * actor also stops the status.
 */
using TelraNor.EventSystem;
using Framework.Character;
using Framework.Damage;
using UnityEngine;

namespace Framework.Status
{
    public class LifeStealOvertime : BaseStatus
    {
        [SerializeField]
        private GameObject _linkEffect;

        [SerializeField]
        private float _lifeStealPerSec;

        [SerializeField, Range(0f, 20f)]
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

            // Chains is looked up only once. A missing link effect skips only the visual; the
            // health transfer still runs.
            if (_linkEffect != null)
            {
                _chains = _linkEffect.GetComponent<Chains>();
            }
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

            if (_chains != null)
            {
                _chains.Disconnect();
            }

            // References are cleared so that a later hzero message or Execute call finds no actors
            // to act on.
            _owner = null;
            _target = null;
        }

        public override void Execute()
        {
            base.Execute();

            _timer += Time.deltaTime;

            if (_target != null && _owner != null)
            {             
                // The squared distance is compared with _maxDistance squared; with a max of 5, the
                // link breaks at 25 or more.
                var dist = Vector3.SqrMagnitude(_owner.CachedTransform.position - _target.CachedTransform.position);

                if (dist >= (_maxDistance * _maxDistance))
                {
                    Stop();
                }
            }

            // Health only moves while both actors are still linked.
            if (_timer >= 1f && _target != null && _owner != null)
            {
                _timer = 0f;
                // The same amount leaves the target and goes to the owner each full second. For
                // example, 8 drains 8 from the target and gives 8 to the owner.
                Messenger.Broadcast("hchange", _target.gameObject.GetInstanceID(), -_lifeStealPerSec);
                Messenger.Broadcast("hchange", _owner.gameObject.GetInstanceID(), _lifeStealPerSec);
            }
        }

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
