/*
 * Applies a skill level to the witch hero's skill components, using values read from or computed
 * out of per-level tables. OnSetUpgrade picks the target by skill id 0 to 5, and any other id
 * changes nothing. Ids 0, 1, 3 and 4 read ten-entry tables directly, so their level must be 0 to
 * 9. Ids 2 and 5 add a fixed step per level to a base value, so they accept any level.
 */
using Framework.Damage;
using Framework.Skill;
using UnityEngine;

namespace Framework.Attributes {
  public class HeroWitchUpgrader : BaseLevelUpgrader {
    [SerializeField] private DamageDealer _meteorStormDamage;
    [SerializeField] private Buff _fireShield;
    [SerializeField] private MinionAttributePercentage _meleeGolem;
    [SerializeField] private MinionAttributePercentage _rangeGolem;
    [SerializeField] private AutoSwap _flameStrikeDuration;
    [SerializeField] private DamageDealer _fireChanisDamage;
    [SerializeField] private EnhanceSummon _enhanceSummon;

    /// <summary>
    /// One entry per level, given in percent. Dividing by 100 turns level 0's 300 into 3 before it
    /// is passed to ConvertPercentageToAttributeValue.
    /// </summary>
    [SerializeField] private float[] MeteorStormDamage = new[] { 300f, 332.53f, 348.26f, 378.85f, 410.24f, 438.23f, 462.25f, 524.24f, 584.25f, 676.34f };
    [SerializeField] private float[] FireShieldDuration = new[] { 7f, 7.5f, 8f, 8.5f, 9, 9.5f, 10, 10.5f, 11f, 11.5f };
    /// <summary>
    /// These are the base percentages for the three melee golem modifiers. The matching Steps entry
    /// is added once per level.
    /// </summary>
    [SerializeField] private float[] MeleeGolemStats = new[] { 15f, 100f, 20f };
    [SerializeField] private float[] MeleeGolemSteps = new[] { 0.8f, 1.3f, 1.2f };
    [SerializeField] private float[] RangeGolemStats = new[] { 26f, 80f, 10f };
    [SerializeField] private float[] RangeGolemSteps = new[] { 1.7f, 1f, 1f };

    /// <summary>
    /// This is the period written to the auto-swap component. It falls from 12 at level 0 to 6.5 at
    /// level 9.
    /// </summary>
    [SerializeField] private float[] FlameStrikeDuration = new[] { 12f, 11.5f, 10f, 9.5f, 9f, 8.5f, 8f, 7.5f, 7f, 6.5f };
    [SerializeField] private float[] FireChainsDamage = new[] { 72f, 81.5f, 87.36f, 95.25f, 102.33f, 112.43f, 121.25f, 132.27f, 145.35f, 156.22f };

    /// <summary>
    /// Index 0 is the damage buff and index 1 the speed buff, in percent. At level 0 only these
    /// first-level values apply.
    /// </summary>
    [SerializeField] private float[] MidnightBuffFirstLevel = new[] { 10f, 10f };
    [SerializeField] private float[] MidnightBuffOtherLevel = new[] { 15f, 5f };

    public override void OnSetUpgrade(int skillId, int level) {
      switch (skillId) {
        case 0: _meteorStormDamage.DamageSource.SetModifierValue(0, ConvertPercentageToAttributeValue(MeteorStormDamage[level] / 100)); break;
        case 1: _fireShield.GetStatus(0).GetComponent<Status.BaseStatus>().Duration = FireShieldDuration[level]; break;
        case 2:
          // At level 2 the first melee modifier is (15 + 2 * 0.8) / 100 = 0.166.
          _meleeGolem.Modifiers[0].Percentage = (MeleeGolemStats[0] + (level * MeleeGolemSteps[0])) / 100;
          _meleeGolem.Modifiers[1].Percentage = (MeleeGolemStats[1] + (level * MeleeGolemSteps[1])) / 100;
          _meleeGolem.Modifiers[2].Percentage = (MeleeGolemStats[2] + (level * MeleeGolemSteps[2])) / 100;
          _rangeGolem.Modifiers[0].Percentage = (RangeGolemStats[0] + (level * RangeGolemSteps[0])) / 100;
          _rangeGolem.Modifiers[1].Percentage = (RangeGolemStats[1] + (level * RangeGolemSteps[1])) / 100;
          _rangeGolem.Modifiers[2].Percentage = (RangeGolemStats[2] + (level * RangeGolemSteps[2])) / 100;
          break;
        case 3: _flameStrikeDuration.Period = FlameStrikeDuration[level]; break;
        case 4: _fireChanisDamage.DamageSource.SetModifierValue(0, ConvertPercentageToAttributeValue(FireChainsDamage[level] / 100)); break;
        case 5:
          // At level 1 damage is (10 + 15) / 100 = 0.25 and speed is (10 + 5) / 100 = 0.15.
          // BuffData must hold at least two entries.
          float damageBuff = (MidnightBuffFirstLevel[0] + (MidnightBuffOtherLevel[0] * level)) / 100;
          float speedBuff = (MidnightBuffFirstLevel[1] + (MidnightBuffOtherLevel[1] * level)) / 100;
          _enhanceSummon.BuffData[0].Value = damageBuff;
          _enhanceSummon.BuffData[1].Value = speedBuff;
          break;
      }
    }
  }
}
