/*
 * Adds bonuses to the caster's hits on bleeding targets by listening for the "begincal"
 * damage-calculation message while enabled. Each qualifying hit adds a damage buff on the attacker
 * side and an armor debuff on the defender side. Every _critPeriod-th qualifying hit also adds a
 * crit buff.
 */
using UnityEngine;
using TelraNor.EventSystem;
using Framework.Attributes;
using Framework.Character;
using Framework.Status;
using Framework.Damage;

namespace Framework.Skill
{
    public class SeekBlood : BaseSkill
    {
        [SerializeField]
        ModifierData _armorDebuff;
        [SerializeField]
        ModifierData _damageBuff;
        [SerializeField]
        ModifierData _critBuff;

        /// <summary>
        /// Counts qualifying hits across all defenders rather than per target, and keeps its value
        /// between casts.
        /// </summary>
        int _critCount;
        [SerializeField, Range(0, 10)]
        int _critPeriod = 4;

        /// <summary>
        /// Exposed so the upgrader can write a negative value into the armor modifier.
        /// </summary>
        public ModifierData ArmorDebuff
        {
            get
            {
                return _armorDebuff;
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            Messenger.AddListener<Actor, Actor, DamageSource, int>("begincal", OnBeginDamageCalculation);
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            Messenger.RemoveListener<Actor, Actor, DamageSource, int>("begincal", OnBeginDamageCalculation);
        }

        void OnBeginDamageCalculation(Actor attacker, Actor defender, DamageSource damageSource, int skillId)
        {
            if(IsLocked || attacker != Caster || defender == null ||
                defender.StatusEngine == null || !defender.StatusEngine.HasStatus<Bleeding>())
            {
                return;
            }

            // Apply debuff for defender's armor
            defender.DamageCalculator.AddAttackerTemporaryModifier(_damageBuff.AttributeName, _damageBuff.Modifier);
            defender.DamageCalculator.AddDefenderTemporaryModifier(_armorDebuff.AttributeName, _armorDebuff.Modifier);

            _critCount++;
            // With the default of 4, hits 1 to 3 get no crit buff and the 4th does, then counting
            // restarts. A period of 0 never matches, since the count is at least 1 here.
            if (_critCount == _critPeriod)
            {
                _critCount = 0;
                defender.DamageCalculator.AddAttackerTemporaryModifier(_critBuff.AttributeName, _critBuff.Modifier);
            }
        }
    }
}
