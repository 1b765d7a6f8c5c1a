/*
 * Applies a fixed set of attribute modifiers to the caster while the passive is active. Casting
 * adds each entry's modifier under its attribute name, and exiting removes the same modifier
 * instances. A null array is skipped in both directions.
 */
using UnityEngine;

using Framework.Attributes;

namespace Framework.Skill
{
    public class PassiveAttribute : PassiveSkill
    {
        [SerializeField] private ModifierData[] _mods;

        protected override void OnCasting()
        {
            base.OnCasting();
            if (_mods != null)
            {
                foreach (ModifierData mod in _mods)
                {
                    // The source argument is null here, unlike skills that pass themselves.
                    Caster.Attribute.AddModifier(mod.AttributeName, mod.Modifier, null);
                }
            }
        }

        protected override void OnExit()
        {
            base.OnExit();
            if (_mods != null)
            {
                foreach (ModifierData mod in _mods)
                {
                    Caster.Attribute.RemoveModifier(mod.AttributeName, mod.Modifier);
                }
            }
        }
    }
}
