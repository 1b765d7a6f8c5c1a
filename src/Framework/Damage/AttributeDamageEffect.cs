/*
 * Damage effect that puts a modifier on the defender's attributes for the span of one damage
 * calculation. While enabled it listens for "begincal" and "damresult". The first adds the
 * configured modifier and the second removes that same modifier object, so both must fire for the
 * matching attacker and skill id or the modifier stays. Apply does nothing, so Attacker and
 * SkillId must be set from outside before either handler acts.
 */
using Framework.Character;
using Framework.Attributes;
using UnityEngine;
using TelraNor.EventSystem;

namespace Framework.Damage
{
    public class AttributeDamageEffect : BaseDamageEffect
    {
        [SerializeField]
        private ModifierData _defenderModData;
        
        /// <summary>
        /// Compared by reference with the broadcast attacker, together with SkillId, to decide
        /// whether a calculation belongs to this effect.
        /// </summary>
        public Actor Attacker { get; set; }
        public int SkillId { get; set; }
        public ModifierData ModData { get { return _defenderModData; } }

        private void OnEnable() {
            // Listeners are added here and removed in OnDisable, so a disabled effect ignores
            // calculations and re-enabling subscribes again.
            Messenger.AddListener<Actor, Actor, DamageSource, int>("begincal", OnBeforeDamageCalculation);
            Messenger.AddListener<Actor, Actor, float, int>("damresult", OnAfterDamageCalculation);
        }
        
        private void OnDisable() {
            Messenger.RemoveListener<Actor, Actor, DamageSource, int>("begincal", OnBeforeDamageCalculation);
            Messenger.RemoveListener<Actor, Actor, float, int>("damresult", OnAfterDamageCalculation);
        }
        
        public override void Apply(Actor attacker, Actor defender) {
            
        }

        private void OnBeforeDamageCalculation(Actor attacker, Actor defender, DamageSource damageSource, int skillId) {
            if (Attacker != attacker || SkillId != skillId)
            {
                return;
            }
            
            // Added with a null source, so removal depends on passing this same Modifier object in
            // OnAfterDamageCalculation.
            defender.Attribute.AddModifier(_defenderModData.AttributeName, _defenderModData.Modifier, null);
        }
        
        private void OnAfterDamageCalculation(Actor attacker, Actor defender, float damage, int skillId) {
            if (Attacker != attacker || SkillId != skillId)
            {
                return;
            }
            
            defender.Attribute.RemoveModifier(_defenderModData.AttributeName, _defenderModData.Modifier);
        }
    }
}
