/*
 * When the referenced SummonTotem reports that its chosen totem died, this teleports the caster of
 * the BaseSkill on the same GameObject to the totem's position and casts that skill. A skill that
 * is already running is reset first. Nothing happens while the caster's skill engine is locked.
 */
using UnityEngine;

using Framework.Character;

namespace Framework.Skill
{
    public class JumpTotem : MonoBehaviour
    {
        [SerializeField] private SummonTotem _summonTotemSkill;

        /// <summary>
        /// Taken from the same GameObject in Awake; OnTotemDie needs it to be present.
        /// </summary>
        private BaseSkill _skill;

        private void OnEnable()
        {
            _summonTotemSkill.OnChosenTotemDie += OnTotemDie;
        }

        private void OnDisable()
        {
            _summonTotemSkill.OnChosenTotemDie -= OnTotemDie;
        }

        private void Awake()
        {
            _skill = GetComponent<BaseSkill>();
        }

        private void OnTotemDie(Actor totem)
        {
            if (_skill.Caster.SkillEngine.IsLocked)
            {
                return;
            }

            if (_skill.IsExecuting)
            {
                // Resetting first lets the following Cast start a fresh run instead of overlapping
                // the current one.
                _skill.Reset();
            }

            // Teleporting before Cast means the skill begins from the totem's spot.
            _skill.Caster.MovementEngine.Teleport(totem.CachedTransform.position);
            _skill.Cast();
        }
    }
}
