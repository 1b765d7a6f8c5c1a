/*
 * A skill that, when cast, picks one of _skills using the weights in _chances, casts it, then ends
 * its own execution at once.
 */
using TelraNor.Util;
using UnityEngine;

namespace Framework.Skill
{
    public class ChanceCompositeSkill : BaseSkill
    {
        [SerializeField]
        private BaseSkill[] _skills;

        [SerializeField]
        private float[] _chances;

        protected override void OnCasting()
        {
            base.OnCasting();

            // The index comes from _chances, so _skills needs at least as many entries.
            int index = MathUtils.RandomCollectionIndexByChance(_chances);
            BaseSkill skill = _skills[index];

            if (skill != null)
            {
                skill.Cast();
            }

            // Just let the skill finish instantly
            IsExecuting = false;
        }
    }
}
