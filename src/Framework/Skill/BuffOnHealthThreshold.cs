/*
 * Skill that, on each executing tick, compares the caster's health fraction with every configured
 * threshold and toggles that threshold's modifier on the caster. Each BuffThreshold keeps an
 * Active flag, so its modifier is added once when health falls to the threshold and removed once
 * when it rises above. OnExit strips every modifier this skill added and clears the flags, so the
 * next run starts fresh.
 */
using Framework.Attributes;
using UnityEngine;


namespace Framework.Skill
{
    public class BuffOnHealthThreshold : BaseSkill
    {
        [SerializeField]
        private BuffThreshold[] _buffThresholds;
    
        public BuffThreshold[] BuffThresholds { get { return _buffThresholds; } }
    
    
        protected override void OnExecuting() {
            base.OnExecuting();
        
            for (int i = 0; i < _buffThresholds.Length; i++)
            {
                BuffThreshold buffThreshold = _buffThresholds[i];
                // Example: with a threshold of 0.5 the buff turns on at 0.5 health, stays on at
                // 0.4, and turns off once health rises to 0.51.
                if (Caster.Health.CurrentHealthPercentage <= buffThreshold.HealthThreshold && !buffThreshold.Active)
                {
                    buffThreshold.Active = true;
                    // Added with this skill as the source, which is what lets OnExit remove them
                    // all in one call.
                    Caster.Attribute.AddModifier(buffThreshold.ModData.AttributeName, buffThreshold.ModData.Modifier, this);
                } 
                else if (Caster.Health.CurrentHealthPercentage > buffThreshold.HealthThreshold && buffThreshold.Active)
                {
                    buffThreshold.Active = false;
                    Caster.Attribute.RemoveModifier(buffThreshold.ModData.AttributeName, buffThreshold.ModData.Modifier);
                }
            }

        }

        protected override void OnExit() {
            base.OnExit();
            // Removes every modifier added with this skill as source. Active flags are reset
            // here, so a later run adds the modifiers again.
            Caster.Attribute.RemoveModifiersFromSource(this);
            for (int i = 0; i < _buffThresholds.Length; i++)
                _buffThresholds[i].Active = false;
       
        }


        [System.Serializable]
        public class BuffThreshold
        {
            [SerializeField]
            [Range(0f, 1f)]
            private float _healthThreshold;
            [SerializeField]
            private ModifierData _modData;
        
            public float HealthThreshold { get { return _healthThreshold; } }
            public ModifierData ModData { get { return _modData; } }
        
            /// <summary>
            /// Runtime flag that is not serialized. It must match whether this entry's modifier is
            /// currently on the caster, or add and remove calls go out of step.
            /// </summary>
            public bool Active { get; set; }
        }
    }
}
