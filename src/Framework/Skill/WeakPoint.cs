/*
 * Adds an attacker-side modifier while enabled when the caster hits a bleeding target, choosing
 * the modifier by the defender's health band. Each entry pairs a health threshold with
 * ModifierData. Entry 0 is the fallback, and the rest are read as a descending list of band edges.
 */
using UnityEngine;
using TelraNor.EventSystem;
using Framework.Character;
using Framework.Attributes;
using Framework.Status;
using Framework.Damage;

namespace Framework.Skill
{
    public class WeakPoint : BaseSkill
    {
        [System.Serializable]
        public class WeakPointThreshold
        {
            [SerializeField, Range(0, 1)]
            float _healthThreshold;
            [SerializeField]
            ModifierData _modData;

            public float HealthThreshold
            {
                get
                {
                    return _healthThreshold;
                }
            }
            public ModifierData ModData
            {
                get
                {
                    return _modData;
                }
            }
        }

        [SerializeField]
        WeakPointThreshold[] _weakPointThresholds;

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
            if (IsLocked || attacker != Caster || defender == null ||
                defender.StatusEngine == null || !defender.StatusEngine.HasStatus<Bleeding>())
            {
                return;
            }
            
            // Entry 0 is used when no band matches, so the array needs at least one entry.
            var thresholdData = _weakPointThresholds[0];

            // Checks the band between entries i and i+1, starting at 1; the last entry serves only
            // as a lower edge. With thresholds 1, 0.5, 0.25, 0, health 0.3 matches entry 1, health
            // 0.1 matches entry 2, and health 0.8 matches none, so entry 0 applies. At a shared
            // edge such as 0.25 both bands match and the later one wins.
            for (int i = 1; i < _weakPointThresholds.Length - 1; ++i)
            {
                if (defender.Health.CurrentHealthPercentage <= _weakPointThresholds[i].HealthThreshold && defender.Health.CurrentHealthPercentage >= _weakPointThresholds[i+1].HealthThreshold)
                {
                    thresholdData = _weakPointThresholds[i];
                }
            }

            defender.DamageCalculator.AddAttackerTemporaryModifier(thresholdData.ModData.AttributeName, thresholdData.ModData.Modifier);

        }

        /// <summary>
        /// Lets the upgrader reach a threshold's ModData by index.
        /// </summary>
        public WeakPointThreshold GetThreshold(int index)
        {
            return _weakPointThresholds[index];
        }
    }
}
