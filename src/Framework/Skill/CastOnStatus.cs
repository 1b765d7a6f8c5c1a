/*
 * While the caster holds _statusType, this force-casts the skill through the engine every frame
 * the skill is not executing. It can swap the skill in for _originalSkill during that time. An ast
 * message starts the active state. The matching rst message, or reaching the use limit on skill
 * exit, ends it through Reset, which also swaps the original skill back. With _limitUse set, at
 * most _numberOfUse casts happen per active period. OnEnable clears the state and attaches the
 * listeners.
 */
using Framework.Character;
using Framework.Status;
using TelraNor.EventSystem;
using TelraNor.Extensions;
using TelraNor.Inspector;
using TypeReferences;
using UnityEngine;
using UnityEngine.Events;

namespace Framework.Skill
{
    [RequireComponent(typeof(BaseSkill))]
    public class CastOnStatus : MonoBehaviour
    {
        [SerializeField]
        [ClassExtends(typeof(BaseStatus))]
        private ClassTypeReference _statusType;

        [Comment("Only use if you want to replace original skill by this skill")]
        [SerializeField]
        private BaseSkill _originalSkill;

        [SerializeField]
        private bool _useOriginalCooldown;

        [SerializeField]
        private bool _limitUse;

        [SerializeField]
        [Range(1, 10)]
        [HideConditional("_limitUse", true)]
        private int _numberOfUse = 1;

        [SerializeField]
        private UnityEvent _onEndStatus;

        private Actor _actor;
        private StatusEngine _statusEngine;
        private SkillEngine _skillEngine;
        private BaseSkill _skill;
        private bool _active;
        private int _count;

        void OnEnable()
        {
            _active = false;
            _count = 0;
            Messenger.AddListener<GameObject, System.Type>("ast", OnAddStatus);
            Messenger.AddListener<GameObject, BaseStatus>("rst", OnRemoveStatus);
        }

        void OnDisable()
        {
            Messenger.RemoveListener<GameObject, System.Type>("ast", OnAddStatus);
            Messenger.RemoveListener<GameObject, BaseStatus>("rst", OnRemoveStatus);
        }

        void Awake()
        {
            _statusEngine = GetComponentInParent<StatusEngine>();
            _skillEngine = GetComponentInParent<SkillEngine>();
            _skill = GetComponent<BaseSkill>();
            // Requires a SkillEngine among the parents; the Actor is read from the engine's
            // GameObject.
            _actor = _skillEngine.GetComponent<Actor>();
            _skill.AutoCast = true;
            _skill.OnExitEvent.AddListener(OnSkillExit);
        }

        void Start()
        {
            _count = 0;

            // _originalSkill must be assigned whenever _useOriginalCooldown is set.
            if (_useOriginalCooldown)
                _skill.Cooldown = _originalSkill.Cooldown;
        }

        void Update()
        {
            // Recasts as soon as the previous cast stops executing, so the skill repeats back to
            // back while the state is active.
            if (_active && !_skill.IsExecuting)
            {
                Cast();
            }
        }

        private void OnAddStatus(GameObject go, System.Type type)
        {
            // A second ast while active is ignored, so the swap happens once per active period.
            if (_active || go.GetInstanceID() != _skillEngine.gameObject.GetInstanceID() || type != _statusType.Type)
                return;

            if (_originalSkill != null)
            {
                _skillEngine.SwapActiveSkillById(_originalSkill.Id, _skill.Id);
            }

            _active = true;
        }

        private void OnRemoveStatus(GameObject go, BaseStatus status)
        {
            // Only an rst for the same type while active ends the state. _onEndStatus fires only
            // on this path, not when the use limit ends it.
            if (!_active || go.GetInstanceID() != _skillEngine.gameObject.GetInstanceID() || status.GetType() != _statusType.Type)
                return;

            Reset();

            if (_onEndStatus != null)
                _onEndStatus.Invoke();
        }

        private void OnSkillExit()
        {
            // Example: with _numberOfUse 2, _count reaches 2 when the second cast exits, and the
            // state ends.
            if (_limitUse && _count >= _numberOfUse)
                Reset();
        }

        /// <summary>
        /// Also runs on skill exit once _limitUse casts are used up, ending the active state and
        /// restoring the original skill even if the status remains.
        /// </summary>
        private void Reset()
        {
            _active = false;
            _count = 0;

            if (_originalSkill != null)
            {
                _skillEngine.SwapActiveSkillById(_skill.Id, _originalSkill.Id);
            }
        }

        public void Cast()
        {
            // Once the limit is reached, further calls do nothing until Reset zeroes _count.
            if (_limitUse)
            {
                if (_count < _numberOfUse)
                {
                    _count++;
                    _skillEngine.ForceCastSkillById(_skill.Id);
                }
            }
            else
            {
                _skillEngine.ForceCastSkillById(_skill.Id);
            }
        }
    }
}
