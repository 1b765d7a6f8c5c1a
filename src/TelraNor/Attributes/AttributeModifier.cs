/*
 * One entry in an Attribute's modifier list: its value stays writable, its type is fixed once
 * built, and Source groups modifiers for bulk removal or counting.
 */
using System;
using UnityEngine;

namespace TelraNor.Attributes
{
    [Serializable]
    public class AttributeModifier
    {
        [SerializeField]
        private float _value;

        [SerializeField]
        private AttributeModType _type;

        /// <summary>
        /// Leaves value 0 and type Flat, the enum's first member.
        /// </summary>
        public AttributeModifier()
        {
        }

        public AttributeModifier(float value, AttributeModType type, object source = null)
        {
            _value = value;
            _type = type;
            Source = source;
        }

        public float Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public AttributeModType Type
        {
            get { return _type; }
        }

        public object Source { get; set; }
    }
}
