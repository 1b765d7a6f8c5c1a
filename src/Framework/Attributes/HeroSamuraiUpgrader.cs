/*
 * Writes the level-dependent values of six samurai skills when an upgrade is applied.
 * `OnSetUpgrade` uses the skill id to choose a table and indexes that table by level. The three
 * damage skills convert a percentage into modifier slot 0 of their damage source. The near-death
 * buff is stored as a fraction, while the cooldown and rampage entries are written unchanged.
 */
using TelraNor.Util;
using UnityEngine;
using Framework.Damage;
using Framework.Skill;

namespace Framework.Attributes
{
    public class HeroSamuraiUpgrader : BaseLevelUpgrader
    {
        [SerializeField] private DamageDealer _lightningSlashDamage;
        [SerializeField] private DamageDealer _dancingSlashDamage;
        [SerializeField] private DamageDealer _lightningDragonDamage;
        [SerializeField] private BuffOnAttack _nearDeath;
        [SerializeField] private ReduceCooldownOnKill _afterShock;
        [SerializeField] private StackableBuffOnKill _rampage;

        /// <summary>
        /// These tables have no defaults, so each one must be filled in the inspector with an entry
        /// for every level that can be passed in.
        /// </summary>
        [SerializeField] private float[] LightningSlashDamages;
        [SerializeField] private float[] DancingSlashDamages;
        [SerializeField] private float[] LightningDragonDamages;
        [SerializeField] private float[] NearDeathDamageBuffs;
        [SerializeField] private float[] AfterShockCooldownBuffs;
        [SerializeField] private float[] RampageDurations;

        public override void OnSetUpgrade(int skillId, int level)
        {
            switch (skillId)
            {
                case 0:
                    _lightningSlashDamage.DamageSource.SetModifierValue(0, ConvertPercentageToAttributeValue(LightningSlashDamages[level]/100f));
                    break;
                case 1:
                    _dancingSlashDamage.DamageSource.SetModifierValue(0, ConvertPercentageToAttributeValue(DancingSlashDamages[level]/100f));
                    break;
                case 2:
                    _lightningDragonDamage.DamageSource.SetModifierValue(0, ConvertPercentageToAttributeValue(LightningDragonDamages[level]/100f));
                    break;
                case 3:
                    // For example, an entry of 25 stores 0.25 in the buff data.
                    _nearDeath.BuffData.Value = NearDeathDamageBuffs[level]/100f;
                    break;
                case 4:
                    // This entry is not divided by 100; it is copied as the raw reduction amount.
                    _afterShock.CooldownReduction = AfterShockCooldownBuffs[level];
                    break;
                case 5:
                    _rampage.ActiveDuration = RampageDurations[level];
                    break;
                default:
                    break;
            }
        }
    }
}
