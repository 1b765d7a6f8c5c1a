/*
 * Applies per-level numbers to one assassin hero's six skills. OnSetUpgrade takes a skill id and a
 * zero-based level, reads the matching table entry and writes it into the referenced skill, status
 * or damage component. Each table has ten entries, so levels 0 to 9 are valid. Each call changes
 * only the parts that belong to the one skill id it is given.
 */
using UnityEngine;
using Framework.Character;
using Framework.Skill;
using Framework.Status;
using Framework.Damage;

namespace Framework.Attributes
{
    public class HeroAssassinUpgrader : BaseLevelUpgrader
    {
        [SerializeField]
        DamageDealer _finishMoveDamage;
        [SerializeField]
        Buff _ghost;
        [SerializeField]
        ShadowSlash _shadowSlash;
        [SerializeField]
        DamageDealer _shadowSlashDamage;
        [SerializeField]
        BleedingStrike _bleedingStrike;
        [SerializeField]
        SeekBlood _seekBlood;
        [SerializeField]
        WeakPoint _weekPoint;

        /// <summary>
        /// Percent values. Level 2 reads 155.26, which OnSetUpgrade divides by 100 to get 1.5526
        /// before passing it to ConvertPercentageToAttributeValue.
        /// </summary>
        [SerializeField]
        float[] FinishMoveDamages = new float[] 
        {
            133.69f, 145.69f, 155.26f, 178.58f, 190.84f, 212.23f, 228.25f, 255.74f, 292.25f, 327.34f
        };

        [SerializeField]
        float[] GhostDuration = new float[]
        {
            5f, 5.25f, 5.5f, 5.75f, 6f, 6.25f, 6.5f, 6.75f, 7f, 7.25f
        };

        [SerializeField]
        float[] ShadowSlashDamages = new float[]
        {
            100f, 115f, 121f, 129f, 135f, 144f, 157f, 169f, 188f, 204
        };

        /// <summary>
        /// Whole counts written directly to ShadowSlash.TargetNumber, which caps how many jumps one
        /// cast makes.
        /// </summary>
        [SerializeField]
        int[] ShadowSlashTargetNumbers = new int[]{ 3, 3, 3, 3, 4, 4, 5, 5, 5, 6 };

        [SerializeField]
        float[] BleedingStrikeDurations = new float[]
        {
            5f, 5.5f, 6f, 6.5f, 7f, 7.5f, 8f, 8.5f, 9f, 9.5f
        };

        /// <summary>
        /// Stored as positive percents and negated when written, so level 0 puts -0.15 into the
        /// armor modifier.
        /// </summary>
        [SerializeField]
        float[] SeekBloodArmorReduction = new float[]
                {
            15f, 16f, 17f, 18f, 19f, 20f, 21f, 22f, 23f, 24f
        };

        [SerializeField]
        float[] WeakPointDamages = new float[]
        {
            22, 23.2f, 24.4f, 25.6f, 26.8f, 28f, 29.2f, 30.4f, 31.6f, 32.8f
        };

        /// <summary>
        /// A skill id other than FIRST to SIXTH is ignored. A level outside 0 to 9 throws on the
        /// array index.
        /// </summary>
        public override void OnSetUpgrade(int skillId, int level)
        {
            switch(skillId)
            {
                case BasicSkillId.FIRST:
                    _finishMoveDamage.DamageSource.SetModifierValue(0, ConvertPercentageToAttributeValue(FinishMoveDamages[level] / 100));
                    break;
                case BasicSkillId.SECOND:
                    // Only the buff's first status gets the new duration.
                    _ghost.GetStatus(0).GetComponent<BaseStatus>().Duration = GhostDuration[level];
                    break;
                case BasicSkillId.THIRD:
                    _shadowSlashDamage.DamageSource.SetModifierValue(0, ConvertPercentageToAttributeValue((float)(ShadowSlashDamages[level] / 100)));
                    _shadowSlash.TargetNumber = ShadowSlashTargetNumbers[level];
                    break;
                case BasicSkillId.FORTH:
                    _bleedingStrike.BleedingDuration = BleedingStrikeDurations[level];
                    break;
                case BasicSkillId.FIFTH:
                    _seekBlood.ArmorDebuff.Modifier.Value = -SeekBloodArmorReduction[level] / 100;
                    break;
                case BasicSkillId.SIXTH:
                    // Writes threshold 0, which WeakPoint falls back to when the defender's health
                    // fits no later band.
                    _weekPoint.GetThreshold(0).ModData.Value = WeakPointDamages[level] / 100;
                    break;
            }
        }
    }
}
