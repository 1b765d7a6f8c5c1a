using Framework.Character;
using UnityEngine;

namespace Framework.Skill
{
    /// <summary>
    /// Casts its sibling skill repeatedly after a starting delay, up to _numberOfUse times, or
    /// without limit when _numberOfUse is zero or less.
    /// </summary>
    [RequireComponent(typeof(BaseSkill))]
    public class AutoCast : MonoBehaviour
    {
        [SerializeField]
        private float _startingDelay;

        [SerializeField]
        private int _numberOfUse;

        private SkillEngine _skillEngine;
        private BaseSkill _skill;
        private float _delayTimer;
        private bool _start;
        private int _useCount;

        void Awake()
        {
            _skillEngine = GetComponentInParent<SkillEngine>();
            _skill = GetComponent<BaseSkill>();
            _skill.AutoCast = true;
        }

        void OnEnable()
        {
            _start = false;
        }

        void Start()
        {
            // Start runs only once, so after a re-enable _start stays false and the full delay is
            // timed again.
            _start = _startingDelay <= 0f ? true : false;
        }

        void Update()
        {
            // Nothing counts down while the engine or the skill is locked, so the delay pauses
            // too.
            if ((_skillEngine != null && _skillEngine.IsLocked) || _skill.IsLocked)
                return;

            if (_numberOfUse > 0 && _useCount >= _numberOfUse)
                return;

            if (!_start)
            {
                _delayTimer += Time.deltaTime;

                if (_delayTimer >= _startingDelay)
                {
                    _delayTimer = 0f;
                    _start = true;
                }
            }
            else
            {
                // Through the engine, a use counts only when the cast is accepted. Without an
                // engine, cooldown and execution are checked here instead, and a use counts only
                // when the cast went through (a cost that cannot be paid leaves both unset).
                if (_skillEngine != null)
                {
                    if (_skillEngine.CastSkillById(_skill.Id))
                    {
                        _useCount++;
                    }
                }
                else
                {
                    if (!_skill.IsCooldowning && !_skill.IsExecuting)
                    {
                        _skill.Cast();
                        if (_skill.IsCooldowning || _skill.IsExecuting)
                        {
                            _useCount++;
                        }
                    }
                }
            }
        }
    }
}
