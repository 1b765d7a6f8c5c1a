/*
 * Sets per-level values on the Kamadier hero's skills and buffs when OnSetUpgrade is called with a
 * skill id and a zero-based level. Every table here is filled only in the inspector, so each one
 * needs an entry for every level that can be passed in. Percent tables are divided by 100 before
 * use, while the cooldown table is written as it stands.
 */
using UnityEngine;
using Framework.Skill;
using Framework.Damage;
using Framework.Status;

namespace Framework.Attributes
{
    public class HeroKamadierUpgrader : BaseLevelUpgrader
    {
        [SerializeField]
        DamageDealer _leadDamageDealer;
        [SerializeField]
        DamageDealer _damageExplosion;
        [SerializeField]
        BaseSkill _cursedBlood;
        [SerializeField]
        GameObject _drawLifeStatus;
        [SerializeField]
        BuffOnHealthThreshold _bloodRageBuff;
        [SerializeField]
        BuffOnAlliesHealthThreshold _bloodForBloodBuff;

        /// <summary>
        /// Percent values. An entry of 150 becomes 1.5 before ConvertPercentageToAttributeValue.
        /// </summary>
        [SerializeField]
        float[] LeapDamages;
        [SerializeField]
        float[] LifeDrainDamagePercentages;
        [SerializeField]
        float[] CursedBloodCooldowns;

        [SerializeField] 
        float[] DrawLifeHealingPercentages;

        [SerializeField]
        float[] BloodRageBuffDamages;
        [SerializeField]
        float[] BloodRageBuffAS;
        [SerializeField]
        float[] BloodRageBuffMagicRes;

        [SerializeField]
        float[] BloodForBloodBuffMS;
        [SerializeField]
        float[] BloodForBloodBuffHP;
    
        public override void OnSetUpgrade(int skillId, int level)
        {
            switch (skillId)
            {
                case BasicSkillId.FIRST:
                    _leadDamageDealer.DamageSource.SetModifierValue(0, ConvertPercentageToAttributeValue(LeapDamages[level] / 100));          
                    break;
                case BasicSkillId.SECOND:
                    _damageExplosion.DamageSource.SetModifierValue(0, ConvertPercentageToAttributeValue(LifeDrainDamagePercentages[level] / 100));
                    break;
                case BasicSkillId.THIRD:
                    // Cooldown is written without scaling, unlike the percent tables.
                    _cursedBlood.Cooldown = CursedBloodCooldowns[level]; 
                    break;
                case BasicSkillId.FORTH:
                    // The draw-life status object must carry a Healing component, whose
                    // HealthPercentage takes a fraction.
                    var healing = _drawLifeStatus.GetComponent<Healing>();
                    healing.HealthPercentage = DrawLifeHealingPercentages[level] / 100;
                    break;
                case BasicSkillId.FIFTH:
                    // Thresholds 0, 1 and 2 receive the damage, AS and magic-res values in that
                    // order, so the inspector must keep at least three thresholds in that order.
                    _bloodRageBuff.BuffThresholds[0].ModData.Value = BloodRageBuffDamages[level] / 100;
                    _bloodRageBuff.BuffThresholds[1].ModData.Value = BloodRageBuffAS[level] / 100;
                    _bloodRageBuff.BuffThresholds[2].ModData.Value = BloodRageBuffMagicRes[level] / 100;
                    break;
                case BasicSkillId.SIXTH:
                    // ModifierData 0 receives the MS value and ModifierData 1 receives the HP
                    // value.
                    _bloodForBloodBuff.ModifierData[0].Value = BloodForBloodBuffMS[level] / 100;
                    _bloodForBloodBuff.ModifierData[1].Value = BloodForBloodBuffHP[level] / 100;
                    break;
            }
        }
    }
}
