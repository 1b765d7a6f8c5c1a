/*
 * Counts recast messages for the caster's _countedSkill. On every countAttack-th one, it swaps
 * this skill into the engine in place of the counted skill. ReswapSkill undoes that swap; nothing
 * in this class calls it.
 */
using Framework.Character;
using TelraNor.EventSystem;
using UnityEngine;

namespace Framework.Skill
{
    public class CastOnCountingAttack : MonoBehaviour
    {
        [SerializeField]
        private BaseSkill _countedSkill;

        [SerializeField]
        private int countAttack;
        private int count;

        private SkillEngine _skillEngine;
        private BaseSkill _skill;
        private Actor _actor;

        void Awake()
        {
            _skillEngine = GetComponentInParent<SkillEngine>();
            _skill = GetComponent<BaseSkill>();
            _actor = _skillEngine.GetComponent<Actor>();
            _skill.AutoCast = true;
        }

        void OnEnable()
        {
            Messenger.AddListener<int, BaseSkill>("recast", OnCastSkill);
        }

        void OnDisable()
        {
            Messenger.RemoveListener<int, BaseSkill>("recast", OnCastSkill);
        }

        private void OnCastSkill(int id, BaseSkill baseSkill)
        {
            // Ignores messages for other actors, and ignores every message while this skill is
            // locked, so locked periods add nothing to the count.
            if (id != _skill.Caster.gameObject.GetInstanceID() || _skill.IsLocked)
                return;

            if (baseSkill != _countedSkill)
                return;

            count++;

            // count is at least 1 here, so a countAttack of 0 or less never fires. With
            // countAttack 3, the third matching message swaps and resets count to 0.
            if (count == countAttack)
            {
                _skillEngine.SwapActiveSkillById(baseSkill.Id, _skill.Id);
                count = 0;
            }
        }

        public void ReswapSkill()
        {
            _skillEngine.SwapActiveSkillById(_skill.Id, _countedSkill.Id);
        }
    }
}
