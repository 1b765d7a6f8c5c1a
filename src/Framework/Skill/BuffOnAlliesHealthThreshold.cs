/*
 * While executing, scales a set of caster attribute modifiers by how many allies in sight are at
 * or below a health fraction. The first cast records each modifier's unscaled value. Each
 * OnExecuting call counts the qualifying allies, adds the modifiers when the count first becomes
 * positive, sets each value to its base times the count, and removes the modifiers when the count
 * returns to zero.
 */
using Framework.Attributes;
using Framework.Character;
using UnityEngine;

namespace Framework.Skill
{
    public class BuffOnAlliesHealthThreshold : BaseSkill
    {
        [SerializeField] ModifierData[] _modData;

        [SerializeField] [Range(0f, 1f)] private float _allyHealthThreshold;

        public ModifierData[] ModifierData {
            get { return _modData; }
        }

        /// <summary>
        /// True while the modifiers are registered on the caster, so they are added once and
        /// removed once.
        /// </summary>
        private bool _active = false;
        private int _currentBuffStack;
        private float[] _baseModValues;

        protected override void OnCasting()
        {
            base.OnCasting();
            // The base values are read on the first cast only, so later casts keep the unscaled
            // values as the base.
            if (_baseModValues != null) return;
            // OnExecuting reads this array. Cast calls OnCasting before any Tick can run
            // OnExecuting, so the array exists by then.
            _baseModValues = new float[_modData.Length];
            for (int i = 0; i < _baseModValues.Length; i++) {
                _baseModValues[i] = _modData[i].Modifier.Value;
            }
        }

        protected override void OnExecuting()
        {
            base.OnExecuting();
            int buffStack = 0;
            for (int i = 0; i < Caster.TargetFinder.InSightAllies.Count; i++) {
                Actor ally = Caster.TargetFinder.InSightAllies[i];

                // The threshold is inclusive. Null entries and allies without Health are not
                // counted.
                if (ally != null && ally.Health != null && ally.Health.CurrentHealthPercentage <= _allyHealthThreshold) {
                    buffStack++;
                }
            }

            // Modifiers are added only when the buff becomes active, and later changes only
            // rewrite values: a base of 0.1 with three allies gives 0.3, and two allies then give
            // 0.2.
            if (buffStack > 0 && buffStack != _currentBuffStack) {
                _currentBuffStack = buffStack;

                for (int i = 0; i < _baseModValues.Length; i++) {
                    if (!_active) {
                        Caster.Attribute.AddModifier(_modData[i].AttributeName, _modData[i].Modifier, this);
                    }
                    _modData[i].Modifier.Value = _baseModValues[i] * buffStack;
                }

                _active = true;
            }

            // When no ally qualifies the modifiers are removed. Their values stay scaled until the
            // next activation overwrites them.
            if (buffStack == 0 && _active) {
                _active = false;
                _currentBuffStack = 0;
                for (int i = 0; i < _baseModValues.Length; i++) {
                    Caster.Attribute.RemoveModifier(_modData[i].AttributeName, _modData[i].Modifier);
                }
            }
        }
    }
}
