/*
 * Serializable pairing of a skill with its own list of AttributeData entries, both set in the
 * inspector and exposed read-only.
 */
using System;
using UnityEngine;
using Framework.Skill;

namespace Framework.Attributes
{
    [Serializable]
    public class SkillAttributeData
    {
        [SerializeField] private BaseSkill _skill;
        [SerializeField] private AttributeData[] _skillAttributes;

        public BaseSkill Skill
        {
            get
            {
                return _skill;
            }
        }


        public AttributeData[] SkillAttributes
        {
            get
            {
                return _skillAttributes;
            }
        }
    }
}
