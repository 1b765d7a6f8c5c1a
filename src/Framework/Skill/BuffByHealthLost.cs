/*
 * Raises one attribute of the caster in steps as the caster loses health. OnCasting registers the
 * modifier. Each OnExecuting call turns the missing health fraction into a whole step count and
 * writes step times the per-step amount into the modifier's value. OnExit removes the modifier
 * again.
 */
using Framework.Character;
using Framework.Attributes;
using UnityEngine;

namespace Framework.Skill
{
    public class BuffByHealthLost : BaseSkill
    {
        [SerializeField] private ModifierData _mod;
        /// <summary>
        /// _percentBuffAdd is the modifier value added per step, and _healthPercentStep is the
        /// health fraction that makes up one step.
        /// </summary>
        [SerializeField] [Range(0f, 1f)] private float _percentBuffAdd;
        [SerializeField] [Range(0f, 1f)] private float _healthPercentStep;

        public ModifierData Mod {
            get { return _mod; }
        }

        private float _percentBuff;
        private int _currentStep;
        private int _prevStep;

        public float PercentBuffAdd {
            get { return _percentBuff; }
            set { _percentBuffAdd = value; }
        }

        protected override void OnCasting()
        {
            base.OnCasting();
            // -1 marks the first tick, which records the starting step and sets the modifier
            // for it.
            _prevStep = _currentStep = -1;
            // Registered with a null source. OnExecuting later writes its value into this same
            // modifier object.
            Caster.Attribute.AddModifier(_mod.AttributeName, _mod.Modifier, null);
        }

        protected override void OnExecuting()
        {
            base.OnExecuting();
            // With 55% health and a step of 0.1, (1 - 0.55) / 0.1 = 4.5, which truncates to 4. At
            // 0.05 per step the modifier value becomes 0.2.
            int step = (int) ((1f - this.Caster.Health.CurrentHealthPercentage)/_healthPercentStep);
            if (_currentStep == -1) {
                _currentStep = _prevStep = step;
                _percentBuff = step*_percentBuffAdd;
                _mod.Modifier.Value = _percentBuff;
            }
            else {
                // After the first tick, the value is rewritten only when the step changes.
                if (_currentStep != step) {
                    _prevStep = _currentStep;
                    _currentStep = step;
                    _percentBuff = step*_percentBuffAdd;
                    _mod.Modifier.Value = _percentBuff;
                }
            }
        }

        protected override void OnExit()
        {
            base.OnExit();
            Caster.Attribute.RemoveModifier(_mod.AttributeName, _mod.Modifier);
        }
    }
}
