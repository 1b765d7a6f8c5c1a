/*
 * Whenever "begincal" is broadcast with this skill's caster as the attacker, it replaces the
 * defender's modifiers from this skill with the configured set. The skill id argument is ignored.
 * Nothing here removes the modifiers after the calculation, so they stay on the defender until the
 * next replacement or another removal.
 */
using Framework.Attributes;
using TelraNor.EventSystem;
using Framework.Damage;
using Framework.Skill;
using TelraNor.Attributes;
using UnityEngine;
using Framework.Character;

namespace Framework.Skill
{
    public class DebuffOnAttack : BaseSkill
    {
        [SerializeField]
        private ModifierData[] _modData;
        

        public ModifierData[] ModeData { get { return _modData; } }

        protected override void OnEnable() {
            base.OnEnable();
            // Subscribed here and removed in OnDisable, so a disabled skill does not debuff.
            Messenger.AddListener<Actor, Actor, DamageSource, int>("begincal", OnBeginCalculation);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            Messenger.RemoveListener<Actor, Actor, DamageSource, int>("begincal", OnBeginCalculation);
        }

        private void OnBeginCalculation(Actor attacker, Actor defender, DamageSource source, int skillId)
        {
            if (attacker != Caster)
            {
                return;
            }
            
            // Removing by source first means repeated attacks on the same defender do not stack
            // extra copies.
            defender.Attribute.RemoveModifiersFromSource(this);
            foreach (ModifierData data in _modData)
            {
                defender.Attribute.AddModifier(data.AttributeName, data.Modifier, this);
            }
        }
    }
}
