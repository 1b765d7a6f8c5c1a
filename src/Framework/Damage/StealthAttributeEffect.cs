/*
 * Steals a share of one attribute from each defender and gives it to the attacker, in stacks. The
 * first hit on a defender creates a record keyed by its game object instance id, holding a
 * negative PercentAdd modifier on the defender and a Flat gain on the attacker. Later hits raise
 * the stack up to _maxStack and restart the record's timer. Update returns the stolen amount once
 * a timer reaches _duration. The "hzero" handler returns it for a matching defender id, after
 * _returnStatDelay if one is set, or for every record when the id is the stored attacker's.
 */
using System.Collections.Generic;
using Framework.Character;
using TelraNor.Attributes;
using Framework.Damage;
using Framework.Skill;
using UnityEngine;
using Framework.Attributes;
using TelraNor.EventSystem;
using TelraNor.Util;
using TelraNor.Inspector;
using UnityEngine.Serialization;

namespace Framework.Damage
{
    public class StealthAttributeEffect : BaseDamageEffect
    {
        /// <summary>
        /// Per-defender bookkeeping. The modifier objects are kept so that exactly these instances
        /// can be removed later.
        /// </summary>
        private class StealInstance
        {
            public AttributeModifier DefModifier;
            public AttributeModifier AtkModifier;
            public AttributeGroup Target;
            public float AttackerOriginalValue;
            /// <summary>
            /// Flat gain per stack, fixed from the defender's base value at the first hit and not
            /// recomputed on later stacks.
            /// </summary>
            public float GainPerStack;
            public int StackCount;
            public float Value;
            

            /// <summary>
            /// Seconds since the last stack was applied; Update compares it with _duration.
            /// </summary>
            public float Timer;
            public bool OutOfTime;
        }
        
        [SerializeField]
        private Keyword _attributeName;
        [SerializeField]
        [Range(0f, 1f)]
        private float _percentageGainPerStack;
        [SerializeField]
        [Range(1, 20)]
        private int _maxStack = 1;
        [SerializeField]
        [Range(0f, 30f)]
        private float _duration;
        /// <summary>
        /// Delay used only on the "hzero" path. At 0 the stats are returned immediately, and
        /// timeouts in Update never wait for it.
        /// </summary>
        [SerializeField]
        [Range(0f, 10f)]
        private float _returnStatDelay;

        /// <summary>
        /// Keyed by the defender's game object instance id. It is created in Awake, so Apply needs
        /// Awake to have run.
        /// </summary>
        private Dictionary<int, StealInstance> _instanceDict;
        /// <summary>
        /// Reused scratch list of ids that timed out this frame, so the dictionary is not changed
        /// while its keys are being enumerated.
        /// </summary>
        private List<int> _timeOutInstances;

        /// <summary>
        /// Taken from the attacker of an Apply call while it is null. Later calls with other
        /// attackers still add and remove the gain on the stored actor.
        /// </summary>
        private Actor _attacker;

        public override void Apply(Actor attacker, Actor defender) {

            if (!MathUtils.RandomBoolean(Chance))
            {
                return;
            }
            
                  
            if (defender.Attribute == null)
            {
                return;
            }

            if (_attacker == null)
            {
                _attacker = attacker;
            }
            
            int id = defender.gameObject.GetInstanceID();
            if (_instanceDict.ContainsKey(id))
            {
                StealInstance instance = _instanceDict[id];
                // At the stack cap the hit changes nothing, and the timer is not restarted either.
                if (instance.StackCount >= _maxStack)
                {
                    return;
                }
                instance.StackCount++;
                ApplySteal(_attacker, defender, instance);
            }
            else
            {
                StealInstance newInstance = new StealInstance();
                // Starts at one stack's worth; ApplySteal below sets the same value again.
                newInstance.DefModifier = new AttributeModifier(-_percentageGainPerStack, AttributeModType.PercentAdd);
                defender.Attribute.AddModifier((string) _attributeName, newInstance.DefModifier, this);
                
                // Example: a defender base of 100 and _percentageGainPerStack 0.1 give the
                // attacker 10 per stack, while the defender loses 10% per stack through
                // PercentAdd.
                float gainUnit = defender.Attribute.GetAttributeBaseValue((string) _attributeName) * _percentageGainPerStack;
                newInstance.AtkModifier = new AttributeModifier(gainUnit, AttributeModType.Flat);
                _attacker.Attribute.AddModifier((string) _attributeName, newInstance.AtkModifier, this);
                
                newInstance.GainPerStack = gainUnit;
                
                newInstance.Target = defender.Attribute;
                newInstance.StackCount = 1;
                newInstance.AttackerOriginalValue = attacker.Attribute.GetAttributeBaseValue((string) _attributeName);
                _instanceDict.Add(id, newInstance);
                
                ApplySteal(_attacker, defender, newInstance);
            }
            

        }

        private void ApplySteal(Actor attacker, Actor defender, StealInstance stealInstance) {
            // Any new stack restarts the duration for this defender.
            stealInstance.Timer = 0f;
            // Both values scale linearly with stacks. At 3 stacks, with 0.1 per stack and a gain
            // unit of 10, the defender value is -0.3 and the attacker value is 30.
            stealInstance.DefModifier.Value = stealInstance.StackCount * - _percentageGainPerStack;
            stealInstance.AtkModifier.Value = stealInstance.GainPerStack * stealInstance.StackCount;
        }

        private void OnEnable() {
            // Subscribed only while enabled, so a disabled effect does not return stats on
            // "hzero".
            Messenger.AddListener<int>("hzero", OnHealthZero);
        }

        private void OnDisable() {
            Messenger.RemoveListener<int>("hzero", OnHealthZero);
        }

        private void Awake() {
            _instanceDict = new Dictionary<int, StealInstance>();
            _timeOutInstances = new List<int>(5);
        }

        private void OnHealthZero(int id) {
            if (_instanceDict.ContainsKey(id))
            {
                if (_returnStatDelay > 0f)
                {
                    LeanTween.delayedCall(_returnStatDelay, () =>
                    {
                        // Looks the id up again, since Update or another call may have removed the
                        // record during the delay.
                        if (!_instanceDict.ContainsKey(id))
                        {
                            return;
                        }
                        ReturnStealedAttribute(_instanceDict[id]);
                        _instanceDict.Remove(id);
                    });
                }
                else
                {
                    ReturnStealedAttribute(_instanceDict[id]);
                    _instanceDict.Remove(id);
                }
                
            }
            else if (_attacker != null && id == _attacker.gameObject.GetInstanceID() )
            {
                // Every record's gain sits on the one stored attacker, so all records are returned
                // and cleared at once.
                foreach (var instance in _instanceDict.Values)
                {
                    ReturnStealedAttribute(instance);
                }
                _instanceDict.Clear();
            }
        }

        private void ReturnStealedAttribute(StealInstance stealInstance) {
            // The defender's modifier is only removed while its attribute group still exists and
            // is active in the hierarchy; otherwise that half is left as is.
            if (stealInstance.Target != null && stealInstance.Target.gameObject.activeInHierarchy)
            {
                stealInstance.Target.RemoveModifier((string) _attributeName, stealInstance.DefModifier);    
            }
            
            if (_attacker != null)
            {
                _attacker.Attribute.RemoveModifier((string) _attributeName, stealInstance.AtkModifier);
            }
            
            
        }

        private void Update() {
            // Only the Timer field of each record changes here, which does not alter the
            // dictionary during enumeration. Removals wait for the second loop.
            foreach (int key in _instanceDict.Keys)
            {
                StealInstance stealInstance = _instanceDict[key];
                
                stealInstance.Timer += Time.deltaTime;
                if (stealInstance.Timer >= _duration)
                {
                    // Reset as well, although the record is removed below anyway.
                    stealInstance.Timer = 0f;
                    _timeOutInstances.Add(key);
                }
            }

            foreach (int instance in _timeOutInstances)
            {
                if (_instanceDict.ContainsKey(instance))
                {
                    ReturnStealedAttribute(_instanceDict[instance]);
                    _instanceDict.Remove(instance);
                }
            }

            // Cleared so the same ids are not processed again next frame.
            if (_timeOutInstances.Count > 0)
            {
                _timeOutInstances.Clear();
            }
        }
    }
}
