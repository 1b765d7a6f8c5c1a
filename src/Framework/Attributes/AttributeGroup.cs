/*
 * Component that owns an actor's attributes by name. Awake copies the serialized AttributeData
 * entries into a dictionary, keeping the first entry for each name, and gives each name an empty
 * listener list. After that, setting a base value, adding or removing a modifier, or removing
 * modifiers by source re-invokes that name's listeners with the new Value. The Editor methods scan
 * the serialized array directly and notify no listeners. Most methods ignore unknown names, and
 * the getters return 0 for them.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using TelraNor.Attributes;
using Attribute = TelraNor.Attributes.Attribute;

namespace Framework.Attributes
{
    [DisallowMultipleComponent]
    public class AttributeGroup : MonoBehaviour
    {
        /// <summary>
        /// The dictionary stores the same Attribute objects held by these entries, so a change made
        /// through either path reaches the live attribute.
        /// </summary>
        [SerializeField] private AttributeData[] _attributes;

        private Dictionary<string, Attribute> _attrDict;
        /// <summary>
        /// One list per attribute name, added together with its dictionary entry, so
        /// InvokeListeners can index the list without checking.
        /// </summary>
        private Dictionary<string, List<Action<float>>> _listeners;

        public Dictionary<string, Attribute>.KeyCollection AttributeNames
        {
            get
            {
                return _attrDict.Keys;
            }
        }

        public AttributeData[] AttributeData
        {
            get
            {
                return _attributes;
            }
        }

        private void Awake()
        {
            // The dictionary is sized to the serialized count.
            _attrDict = new Dictionary<string, Attribute>(_attributes.Length);
            _listeners = new Dictionary<string, List<Action<float>>>(_attributes.Length);

            foreach(AttributeData data in _attributes)
            {
                AddAttributeData(data);
            }

            // Runs after all serialized entries are registered, so a subclass can add more
            // attributes here through AddAttributeData.
            InitializeData();
        }

        private void InvokeListeners(string name)
        {
            // Throws for an unknown name; every caller checks ContainsKey first, and each callback
            // receives the attribute's current Value.
            foreach(Action<float> callback in _listeners[name])
            {
                callback.Invoke(_attrDict[name].Value);
            }
        }

        protected virtual void InitializeData()
        {

        }

        /// <summary>
        /// Linear scan of the serialized array; it returns the first entry with a matching name, or
        /// null.
        /// </summary>
        public AttributeData GetAttributeEditorData(string name)
        {
            for (int i = 0; i < _attributes.Length; ++i)
            {
                AttributeData data = _attributes[i];
                if (data.Name.CompareTo(name) == 0)
                {
                    return data;
                }
            }
            return null;
        }

        public float GetAttributeEditorValue(string name)
        {
            for (int i = 0; i < _attributes.Length; ++i)
            {
                AttributeData data = _attributes[i];
                if(data.Name.CompareTo(name) == 0)
                {
                    return data.Attribute.BaseValue;
                }
            }

            // A missing name gives 0, which cannot be told apart from a stored base value of 0.
            return 0f;
        }

        public void SetAttributeEditorData(string name, float value)
        {
            for (int i = 0; i < _attributes.Length; ++i)
            {
                AttributeData data = _attributes[i];
                if (data.Name.CompareTo(name) == 0)
                {
                    // Changes only the first match and notifies no listeners.
                    data.Attribute.BaseValue = value;
                    break;
                }
            }
        }

        //Set stuff
        public void SetAttributeMinValue(string name, float min)
        {
            // Unknown names are ignored.
            if (_attrDict.ContainsKey(name))
            {
                _attrDict[name].SetConstraintMin(min);
            }
        }

        public void SetAttributeMaxValue(string name, float max)
        {
            if (_attrDict.ContainsKey(name))
            {
                _attrDict[name].SetConstraintMax(max);
            }
        }

        public void AddAttributeData(AttributeData data)
        {
            // A duplicate name is skipped, so the first entry registered for a name wins.
            if (_attrDict.ContainsKey(data.Name))
            {
                return;
            }

            _attrDict.Add(data.Name, data.Attribute);
            _listeners.Add(data.Name, new List<Action<float>>(3));
            // Recalculates so that Value is current before anything reads it.
            data.Attribute.RecalculateValue();
        }

        public void AddListener(string name, Action<float> callback)
        {
            if(_attrDict.ContainsKey(name))
            {
                _listeners[name].Add(callback);

                //Call back first
                callback.Invoke(_attrDict[name].Value);
            }
        }

        public void RemoveListener(string name, Action<float> callback)
        {
            if (_attrDict.ContainsKey(name))
            {
                _listeners[name].Remove(callback);
            }
        }

        public bool HasAttribute(string name)
        {
            return _attrDict.ContainsKey(name);
        }

        /// <summary>
        /// Listeners are invoked on every set; before Awake has built the dictionary it is null and
        /// the call does nothing.
        /// </summary>
        public void SetBaseValue(string name, float value, bool callUpdater = true)
        {
            if(_attrDict != null && _attrDict.ContainsKey(name))
            {
                _attrDict[name].BaseValue = value;
                InvokeListeners(name);
            }
        }

        public float GetAttributeBaseValue(string name)
        {
            // Before Awake the dictionary is null, and 0 is returned just as for an unknown name.
            if (_attrDict == null)
            {
                return 0f;
            }

            if (_attrDict.ContainsKey(name))
            {
                return _attrDict[name].BaseValue;
            }

            return 0f;
        }

        public float GetAttributeValue(string name)
        {
            if(_attrDict == null)
            {
                return 0f;
            }

            if (_attrDict.ContainsKey(name))
            {
                return _attrDict[name].Value;
            }

            return 0f;
        }

        public void AddModifier(string name, AttributeModifier mod, object source = null)
        {
            if(_attrDict.ContainsKey(name))
            {
                Attribute attribute = _attrDict[name];
                //Beware of equivalent comparison
                mod.Source = source;

                attribute.AddModifier(mod);
                InvokeListeners(name);
            }
        }

        public void RemoveModifier(string name, AttributeModifier mod)
        {
            if(_attrDict.ContainsKey(name))
            {
                Attribute attribute = _attrDict[name];
                attribute.RemoveModifier(mod);
                InvokeListeners(name);
            }
        }

        public void RemoveModifiersFromSource(object source)
        {
            foreach(string name in _attrDict.Keys)
            {
                // Only attributes that report a removal have their listeners invoked.
                bool value = _attrDict[name].RemoveAllModifiersFromSource(source);
                if (value)
                {
                    InvokeListeners(name);
                }
            }
        }

        /// <summary>
        /// Counts one attribute only; an unknown name gives 0.
        /// </summary>
        public int CountModifierFromSource(string name, object source)
        {
            int count = 0;

            if (_attrDict.ContainsKey(name))
            {
                int perAttribute = _attrDict[name].CountModifiersFromSource(source);
                count += perAttribute;
            }

            return count;
        }

        /// <summary>
        /// Copies base values only for names present in both groups, firing this group's listeners
        /// for each one; modifiers are not copied.
        /// </summary>
        public void Copy(AttributeGroup attributeGroup)
        {
            foreach(string name in attributeGroup.AttributeNames)
            {
                if(HasAttribute(name))
                {
                    //Issue on health and mana where one come from current to max level stats, and it could cause
                    //Max health and mana reset every 3 level
                    SetBaseValue(name, attributeGroup.GetAttributeBaseValue(name));
                }
            }
        }
    }
}
