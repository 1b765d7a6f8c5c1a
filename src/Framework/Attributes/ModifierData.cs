/*
 * Serializable pairing of an attribute name with an AttributeModifier, with a runtime name
 * override and a writable modifier Value.
 */
using System;
using UnityEngine;
using TelraNor.Attributes;
using TelraNor.Inspector;

namespace Framework.Attributes
{
    [Serializable]
    public class ModifierData
    {
        [SerializeField] private Keyword _attributeName;
        [SerializeField] private AttributeModifier _mod;

        public string AttributeNameStr
        {
            get;
            set;
        }

        public string AttributeName
        {
            get
            {
                // A non-null AttributeNameStr overrides the serialized keyword; setting it back to
                // null restores the keyword.
                if(AttributeNameStr == null)
                {
                    return _attributeName;
                }
                return AttributeNameStr;
            }
            set
            {
                AttributeNameStr = value;
            }
        }

        public float Value
        {
            get
            {
                return _mod.Value;
            }
            set
            {
                // Writes into the serialized modifier itself, so every holder of Modifier sees the
                // new Value.
                _mod.Value = value;
            }
        }

        public AttributeModType ModType
        {
            get
            {
                return _mod.Type;
            }
        }

        public AttributeModifier Modifier
        {
            get
            {
                return _mod;
            }
        }
    }
}
