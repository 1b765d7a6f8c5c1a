/*
 * Casts this skill through the parent skill engine on every _hitNumberPeriod-th hit message aimed
 * at the caster. It can be limited to times when the caster holds _triggerStatus. Status tracking
 * uses the ast and rst messages, which are subscribed only if _whileInStatus is set when the
 * component is enabled. Each firing broadcasts conhit, casts, invokes _onCasting, then spawns each
 * task runner prefab as a MultiTaskSkill, detaches it and casts it. OnEnable zeroes the hit count
 * and the status flag.
 */
using Framework.Character;
using Framework.Status;
using TelraNor.EventSystem;
using TypeReferences;
using UnityEngine;
using UnityEngine.Events;

namespace Framework.Skill
{
    public class CastOnHit : MonoBehaviour
    {
        [SerializeField]
        [Range(1, 100)]
        private int _hitNumberPeriod = 1;

        [SerializeField]
        private bool _whileInStatus;

        [SerializeField]
        [ClassExtends(typeof(BaseStatus))]
        private ClassTypeReference _triggerStatus;

        [SerializeField]
        private GameObject[] _taskRunners;

        [SerializeField]
        private UnityEvent _onCasting;

        private StatusEngine _statusEngine;
        private SkillEngine _skillEngine;
        private BaseSkill _skill;
        private int _hitCounter;
        private bool _isInStatus;

        void OnEnable()
        {
            _hitCounter = 0;
            _isInStatus = false;
            Messenger.AddListener<Actor, int, int>("hit", OnHit);

            if (_whileInStatus)
            {
                Messenger.AddListener<GameObject, System.Type>("ast", OnAddStatus);
                Messenger.AddListener<GameObject, BaseStatus>("rst", OnRemoveStatus);
            }
        }

        void OnDisable()
        {
            Messenger.RemoveListener<Actor, int, int>("hit", OnHit);

            if (_whileInStatus)
            {
                Messenger.RemoveListener<GameObject, System.Type>("ast", OnAddStatus);
                Messenger.RemoveListener<GameObject, BaseStatus>("rst", OnRemoveStatus);
            }
        }

        void Awake()
        {
            _statusEngine = GetComponentInParent<StatusEngine>();
            _skillEngine = GetComponentInParent<SkillEngine>();
            _skill = GetComponent<BaseSkill>();
        }

        private void OnAddStatus(GameObject go, System.Type type)
        {
            if (go.GetInstanceID() != _skill.Caster.gameObject.GetInstanceID() || type != _triggerStatus.Type)
                return;

            _isInStatus = true;
        }

        private void OnRemoveStatus(GameObject go, BaseStatus status)
        {
            if (go.GetInstanceID() != _skill.Caster.gameObject.GetInstanceID() || status.GetType() != _triggerStatus.Type)
                return;

            // Another status of the same type may still be on the caster, so the flag clears only
            // when the status engine holds none. Without a status engine the flag stays set.
            if (_statusEngine != null && !_statusEngine.HasStatus(_triggerStatus.Type))
            {
                _isInStatus = false;
            }
        }

        private void OnHit(Actor attacker, int id, int idSkill)
        {
            // Only messages whose id matches the caster's GameObject count. attacker and idSkill
            // are not used, and hits while either lock is set are not counted.
            if (id != _skill.Caster.gameObject.GetInstanceID() || _skill.IsLocked || _skill.Caster.SkillEngine.IsLocked)
                return;

            if (_whileInStatus && _isInStatus == false)
                return;

            _hitCounter++;
            // With _hitNumberPeriod 3, the first two hits only raise the counter; the third fires
            // and resets it to 0.
            if (_hitCounter == _hitNumberPeriod)
            {
                _hitCounter = 0;

                Messenger.Broadcast<Actor, int>("conhit", _skill.Caster, _skill.Caster.gameObject.GetInstanceID());

                _skillEngine.CastSkillById(_skill.Id);

                if (_onCasting != null)
                    _onCasting.Invoke();

                if (_taskRunners != null)
                {
                    foreach (var task in _taskRunners)
                    {
                        // Spawned with this transform as parent, then unparented so it no longer
                        // follows this object.
                        var skill = PoolFactory.Spawn<MultiTaskSkill>(task, transform, Vector3.zero, Quaternion.identity);
                        skill.transform.parent = null;
                        skill.Cast();
                    }
                }
            }
        }
    }
}
