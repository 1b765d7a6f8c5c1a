/*
 * When a cast message shows the caster using _targetSkill, this swaps itself in for that skill
 * with probability _chance. It swaps back when this skill's exit event fires. _swapped records
 * whether the last roll swapped, so only a swap that actually happened is undone.
 */
using Framework.Character;
using TelraNor.EventSystem;
using TelraNor.Util;
using UnityEngine;

namespace Framework.Skill
{
    [RequireComponent(typeof(BaseSkill))]
    public class SwapSkillOnCasting : MonoBehaviour
    {
        [SerializeField]
        private BaseSkill _targetSkill;

        [SerializeField]
        [Range(0f, 1f)]
        private float _chance;

        private BaseSkill _skill;
        private bool _swapped;

        public float Chance
        {
            get
            {
                return _chance;
            }
            set
            {
                _chance = value;
            }
        }

        void Awake()
        {
            _skill = GetComponent<BaseSkill>();
            _skill.OnExitEvent.AddListener(OnExitCasting);
        }

        void OnEnable()
        {
            Messenger.AddListener<Actor, BaseSkill>("cast", OnCastSkill);
        }

        void OnDisable()
        {
            Messenger.RemoveListener<Actor, BaseSkill>("cast", OnCastSkill);
        }

        private void OnCastSkill(Actor caster, BaseSkill skill)
        {
            // Compares the Actor components' instance ids, not their GameObjects'. Casts are
            // ignored while this skill or the engine is locked.
            if (caster.GetInstanceID() != _skill.Caster.GetInstanceID() || _skill.IsLocked || _skill.Caster.SkillEngine.IsLocked || _targetSkill != skill)
                return;

            _swapped = MathUtils.RandomBoolean(_chance);

            if (_swapped)
            {
                _skill.Caster.SkillEngine.SwapActiveSkillById(skill.Id, _skill.Id);
            }
        }

        private void OnExitCasting()
        {
            if (_swapped)
            {
                // The arguments are reversed from the swap in OnCastSkill, which puts _targetSkill
                // back.
                _skill.Caster.SkillEngine.SwapActiveSkillById(_skill.Id, _targetSkill.Id);
                _swapped = false;
            }
        }
    }
}
