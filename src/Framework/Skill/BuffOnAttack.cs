/*
 * Adds a temporary attacker modifier to a damage calculation when this skill's caster attacks a
 * defender that passes optional status and health checks. It does not work through Cast. It
 * listens for the "begincal" message while the component is enabled and runs its checks on each
 * such message.
 */
using Framework.Damage;
using TelraNor.EventSystem;
using UnityEngine;
using Framework.Attributes;
using Framework.Character;
using Framework.Status;
using TelraNor.Inspector;
using TypeReferences;

namespace Framework.Skill
{
    public class BuffOnAttack : BaseSkill
    {
        [SerializeField] private bool _usingHealthThreshold;

        /// <summary>
        /// Health fraction compared with the defender's current health when _usingHealthThreshold
        /// is on.
        /// </summary>
        [SerializeField] 
        [HideConditional("_usingHealthThreshold", true)]
        private float _healthThreshold = 1f;
        /// <summary>
        /// When true, the defender's health must be at or above the threshold; otherwise it must be
        /// at or below it.
        /// </summary>
        [SerializeField] 
        [HideConditional("_usingHealthThreshold", true)]
        private bool _aboveThreshold;
        [SerializeField] 
        [ClassExtends(typeof(BaseStatus))]
        private ClassTypeReference _requiredStatus;
        [SerializeField] private ModifierData _buff;

        public ModifierData BuffData {
            get { return _buff; }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Subscribed only while enabled, so a disabled component adds nothing.
            Messenger.AddListener<Actor, Actor, DamageSource, int>("begincal", OnBeginCalculation);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            Messenger.RemoveListener<Actor, Actor, DamageSource, int>("begincal", OnBeginCalculation);
        }

        private void OnBeginCalculation(Actor attacker, Actor defender, DamageSource damageSource, int skillId)
        {
            // A locked skill adds nothing. The skill does not need to be cast or executing for the
            // modifier to apply.
            if (IsLocked) {
                return;
            }

            if (attacker != Caster || defender == null || defender.StatusEngine == null) {
                return;
            }

            // When a required status type is set, the defender must hold it.
            if (_requiredStatus != null && !defender.StatusEngine.HasStatus(_requiredStatus)) {
                return;
            }

            // Defenders without Health pass this check. With threshold 0.5 and _aboveThreshold
            // true, a defender at 0.6 is buffed and one at 0.4 is not.
            if (_usingHealthThreshold) {
                if (_aboveThreshold) {
                    if (defender.Health != null && defender.Health.CurrentHealthPercentage < _healthThreshold) {
                        return;
                    }
                }
                else {
                    if (defender.Health != null && defender.Health.CurrentHealthPercentage > _healthThreshold) {
                        return;
                    }
                }
            }
            // The modifier goes to the defender's damage calculator as a temporary attacker
            // modifier.
            defender.DamageCalculator.AddAttackerTemporaryModifier(_buff.AttributeName, _buff.Modifier);
        }
    }
}
