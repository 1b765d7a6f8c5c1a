/*
 * Keeps a serialized base value and a modifier list, and recomputes the result from both on every
 * read of Value, so _value only caches the last computation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TelraNor.Attributes
{
    /// <summary>
    /// Value is (BaseValue + flat modifiers) * (1 + summed percent-add modifiers), clamped to the
    /// constraints that are set. It follows modifier values changed after they were added.
    /// </summary>
    [Serializable]
    public class Attribute
    {
        [SerializeField]
        private float _baseValue;

        /// <summary>
        /// Created on first use by the Modifiers property, so every method goes through that
        /// property rather than this field.
        /// </summary>
        private List<AttributeModifier> _modifiers;
        private float _value;
        private bool _hasMin;
        private bool _hasMax;
        private float _min;
        private float _max;

        public float BaseValue
        {
            get { return _baseValue; }
            set { _baseValue = value; }
        }

        public float Value
        {
            get
            {
                RecalculateValue();
                return _value;
            }
        }

        private List<AttributeModifier> Modifiers
        {
            get { return _modifiers ?? (_modifiers = new List<AttributeModifier>()); }
        }

        public void AddModifier(AttributeModifier mod)
        {
            Modifiers.Add(mod);
        }

        public void RemoveModifier(AttributeModifier mod)
        {
            Modifiers.Remove(mod);
        }

        public bool RemoveAllModifiersFromSource(object source)
        {
            // Sources match by reference, as == on object does; returns true when at least one
            // modifier was removed.
            return Modifiers.RemoveAll(m => m.Source == source) > 0;
        }

        public int CountModifiersFromSource(object source)
        {
            return Modifiers.FindAll(m => m.Source == source).Count;
        }

        public AttributeModifier GetModifier(int index)
        {
            return Modifiers[index];
        }

        public void SetConstraintMin(float min)
        {
            // No method clears a constraint, and min is applied before max, so with min above max
            // the result is max.
            _hasMin = true;
            _min = min;
        }

        public void SetConstraintMax(float max)
        {
            _hasMax = true;
            _max = max;
        }

        public void RecalculateValue()
        {
            float flat = _baseValue;
            float percent = 1f;
            foreach (AttributeModifier mod in Modifiers)
            {
                if (mod.Type == AttributeModType.Flat)
                {
                    flat += mod.Value;
                }
                else
                {
                    percent += mod.Value;
                }
            }

            // Example: base 10, flat +5, percent +0.2 and +0.3 gives 15 * 1.5 = 22.5, or 20 under
            // a max of 20; percents add, so two of +0.5 double the value.
            _value = flat * percent;
            if (_hasMin && _value < _min)
            {
                _value = _min;
            }
            if (_hasMax && _value > _max)
            {
                _value = _max;
            }
        }
    }
}
