/*
 * Checks the parent Actor's health percentage each frame and casts the skill through the actor's
 * engine once health is at or below _percentage. _casted blocks repeat casts until the skill's
 * exit event clears it. A _limitUse above 0 caps how many casts happen before the count resets; 0
 * means unlimited. _onCasting is invoked just before each cast.
 */
using Framework.Character;
using TelraNor.Inspector;
using UnityEngine;
using UnityEngine.Events;

namespace Framework.Skill
{
    public class CastOnHealthThreshold : MonoBehaviour
    {
        [SerializeField]
        [Range(0f, 1f)]
        private float _percentage;

        [SerializeField]
        [Range(0, 100)]
        private int _limitUse = 1;

        [SerializeField]
        private bool _resetWhenAboveThreshold = true;

        [SerializeField]
        private bool _stopWhenOverThreshold;

        [SerializeField]
        private UnityEvent _onCasting;

        [SerializeField]
        private UnityEvent _onStop;

        [SerializeField]
        private BaseSkill _skill;

        private Actor _actor;
        private bool _casted;
        private int _useCount;

        void OnEnable()
        {
            _casted = false;
            _useCount = 0;
        }

        void Awake()
        {
            _actor = GetComponentInParent<Actor>();

            // Falls back to a BaseSkill on this GameObject when none is assigned in the Inspector.
            if (_skill == null)
                _skill = GetComponent<BaseSkill>();

            _skill.OnExitEvent.AddListener(OnSkillExit);
        }

        private void OnSkillExit()
        {
            _casted = false;
        }

        void Update()
        {
            // With _percentage 0.3, health at exactly 0.3 takes the casting branch, while 0.31
            // takes the reset branch.
            if (_actor.Health.CurrentHealthPercentage > _percentage)
            {
                // The use count is reset whenever health rises above the threshold, so uses
                // refill while enabled.
                if (_resetWhenAboveThreshold)
                {
                    _useCount = 0;
                }
            }
            else
            {
                if (_limitUse > 0)
                {
                    if (_useCount < _limitUse && !_casted)
                    {
                        _onCasting.Invoke();
                        _useCount++;
                        // The use is counted and _casted is set whatever the engine returns, so
                        // each attempt uses a charge and waits for the skill's exit event.
                        _actor.SkillEngine.CastSkillById(_skill.Id);
                        _casted = true;
                    }
                }
                else
                {
                    if (!_casted)
                    {
                        _onCasting.Invoke();
                        _actor.SkillEngine.CastSkillById(_skill.Id);
                        _casted = true;
                    }
                }
            }
        }
    }
}
