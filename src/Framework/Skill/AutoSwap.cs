/*
 * Swaps this skill into the engine's active slot in place of _targetSkill once _period seconds
 * pass, and swaps it back when this skill exits. Update counts time only while nothing is locked
 * and no swap is pending. _casted stays set from the swap until OnExit runs, so the timer pauses
 * in that window. OnEnable restarts the timer and clears the flag.
 */
using Framework.Character;
using UnityEngine;

namespace Framework.Skill
{
    public class AutoSwap : MonoBehaviour
    {
        [SerializeField]
        private BaseSkill _targetSkill;

        [SerializeField]
        private float _period;

        private BaseSkill _skill;
        private SkillEngine _skillEngine;
        private float _timer;
        private bool _casted;

        public float Period
        {
            get
            {
                return _period;
            }
            set
            {
                _period = value;
            }
        }

        void Awake()
        {
            _skillEngine = GetComponentInParent<SkillEngine>();
            _skill = GetComponent<BaseSkill>();
            _skill.AutoCast = true;
            _skill.OnExitEvent.AddListener(OnExit);
        }

        void OnEnable()
        {
            _casted = false;
            _timer = 0f;
        }

        void Update()
        {
            if (_casted || _skillEngine.IsLocked || _skill.IsLocked)
                return;

            _timer += Time.deltaTime;
            if (_timer >= _period)
            {
                _timer = 0f;
                // OnExit calls this with the two ids in reverse order to undo the swap.
                _skillEngine.SwapActiveSkillById(_targetSkill.Id, _skill.Id);
                _casted = true;
            }
        }

        private void OnExit()
        {
            if (_casted)
            {
                _casted = false;
                _skillEngine.SwapActiveSkillById(_skill.Id, _targetSkill.Id);
            }
        }
    }
}
