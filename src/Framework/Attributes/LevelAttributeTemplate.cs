/*
 * Asset listing, for each attribute name, one modifier per level, so a level's modifier can be
 * found by attribute name and level index.
 */
using System;
using UnityEngine;
using TelraNor.Attributes;
using TelraNor.Inspector;

namespace Framework.Attributes
{
    [CreateAssetMenu(fileName = "Level Stat", menuName = "Attributes/Level Stat")]
    public class LevelAttributeTemplate : ScriptableObject
    {
        [Serializable]
        public class LevelAttribute
        {
            [SerializeField] private Keyword _attributeName;
            /// <summary>
            /// Indexed by level, so entry n is the modifier for level n.
            /// </summary>
            [SerializeField] private AttributeModifier[] _modData;
            public string AttributeName
            {
                get
                {
                    return _attributeName;
                }
            }

            public AttributeModifier[] ModifierData
            {
                get
                {
                    return _modData;
                }
            }
        }

        [SerializeField] private LevelAttribute[] _levelAttributes;

        public LevelAttribute[] LevelAttributes
        {
            get
            {
                return _levelAttributes;
            }
        }

        /// <summary>
        /// Returns the modifier for the first entry whose name matches; it returns null when no
        /// name matches, and a level outside that entry's array throws.
        /// </summary>
        public AttributeModifier GetData(string name, int level)
        {
            foreach(LevelAttribute la in _levelAttributes)
            {
                if(la.AttributeName.CompareTo(name) == 0)
                {
                    return la.ModifierData[level];
                }
            }

            return null;
        }

        /// <summary>
        /// Uses level as an index into the attribute-entry array and throws when it is out of
        /// range.
        /// </summary>
        public LevelAttribute GetLevelAttribute(int level)
        {
            return _levelAttributes[level];
        }
    }
}
