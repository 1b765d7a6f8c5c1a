/*
 * Casts this skill through the parent engine whenever any skill in _skills raises its casting
 * event. It skips the cast if this skill or the caster's engine is locked, or if this skill is
 * already executing. Awake clears LockOtherSkill on this skill and skips null entries in _skills.
 * The listeners are added once and never removed.
 */
using Framework.Character;
using UnityEngine;

namespace Framework.Skill
{
    [RequireComponent(typeof(BaseSkill))]
    public class CastOnUsingSkill : MonoBehaviour
    {
        [SerializeField]
        private BaseSkill[] _skills;

        private BaseSkill _skill;
        private SkillEngine _skillEngine;

        void Awake()
        {
            _skillEngine = GetComponentInParent<SkillEngine>();
            _skill = GetComponent<BaseSkill>();
            _skill.AutoCast = true;
            _skill.LockOtherSkill = false;

            foreach (var s in _skills)
            {
                if (s != null)
                {
                    s.OnCastingEvent.AddListener(OnUsingSkill);
                }
            }
        }

        private void OnUsingSkill()
        {
            if (_skill.IsLocked || _skill.Caster.SkillEngine.IsLocked || _skill.IsExecuting)
                return;

            _skillEngine.CastSkillById(_skill.Id);
        }
    }
}
