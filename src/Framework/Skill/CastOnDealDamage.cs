/*
 * Casts this skill through the caster's skill engine whenever a damresult message reports the
 * caster as the attacker. Messages are ignored while the engine or the skill is locked. The
 * defender, damage amount and source skill id are not used, so every hit the caster deals triggers
 * a cast attempt.
 */
using Framework.Character;
using TelraNor.EventSystem;
using UnityEngine;

namespace Framework.Skill
{
    [RequireComponent(typeof(BaseSkill))]
    public class CastOnDealDamage : MonoBehaviour
    {
        private BaseSkill _skill;

        void Awake()
        {
            _skill = GetComponent<BaseSkill>();
        }

        void OnEnable()
        {
            Messenger.AddListener<Actor, Actor, float, int>("damresult", OnDealDamage);
        }

        void OnDisable()
        {
            Messenger.RemoveListener<Actor, Actor, float, int>("damresult", OnDealDamage);
        }

        private void OnDealDamage(Actor attacker, Actor defender, float damage, int sourceSkillId)
        {
            if (attacker != _skill.Caster || _skill.Caster.SkillEngine.IsLocked || _skill.IsLocked)
                return;

            _skill.Caster.SkillEngine.CastSkillById(_skill.Id);
        }
    }
}
