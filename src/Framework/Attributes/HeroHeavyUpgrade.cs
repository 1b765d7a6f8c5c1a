/*
 * Sets the level-dependent values of six hero skills when an upgrade is applied. `OnSetUpgrade`
 * uses the skill id to choose a table and the level as the index into it, then writes that entry
 * into the matching skill component or status prefab. Percent entries are divided by 100 first,
 * and damage entries then go through `ConvertPercentageToAttributeValue` into modifier slot 0. The
 * default tables hold ten entries, so a level outside 0–9 throws unless the inspector supplies
 * longer arrays. Skill ids other than 0–5 change nothing.
 */
using UnityEngine;
using Framework.Damage;
using Framework.Skill;
using Framework.Tasks;
using Framework.Status;

namespace Framework.Attributes
{
    public class HeroHeavyUpgrade : BaseLevelUpgrader
    {
        [SerializeField] private DamageDealer _devastatingStrikeDamage;
        [SerializeField] private BuffTask _tauntEnemy;
        [SerializeField] private BuffTask _tauntArmor;
        [SerializeField] private Buff _tankerRage;
        [SerializeField] private ReflectDamage _reflectDamage;
        [SerializeField] private BlockingDamage _blockingDamage;
        [SerializeField] private DamageDealer _fatalBondDamage;

        /// <summary>
        /// Worked example: level 3 reads 198.58, which becomes 1.9858 before it is converted into a
        /// damage modifier value.
        /// </summary>
        [SerializeField] private float[] DevastatingStrikeDamages = new float[10]
            { 163.69f, 175.69f, 185.26f, 198.58f, 210.84f, 221.23f, 234.95f, 251.24f, 282.95f, 311.24f };

        /// <summary>
        /// Entries are percentages, so 12 becomes an armor modifier value of 0.12.
        /// </summary>
        [SerializeField] private float[] TauntArmor = new float[10]
            { 12f, 12.5f, 13f, 13.5f, 14f, 14.5f, 15f, 15.5f, 16f, 16.5f };

        /// <summary>
        /// One table drives both taunt statuses, so at any level the enemy taunt and the armor buff
        /// last the same time.
        /// </summary>
        [SerializeField] private float[] TauntDuration = new float[10]
            { 3.5f, 3.75f, 4f, 4.25f, 4.5f, 4.75f, 5f, 5.25f, 5.5f, 6f };

        [SerializeField] private float[] PercentAttackAdd = new float[10]
            { 1f, 1.5f, 2f, 2.5f, 3f, 3.5f, 4f, 4.5f, 5f, 5.5f };

        [SerializeField] private float[] percentReflectDamage = new float[10]
            { 10f, 11f, 12f, 13f, 14f, 15f, 16f, 17f, 18f, 19f };

        [SerializeField] private float[] percentRateBlock = new float[10]
            { 10f, 11.2f, 12.4f, 13.6f, 14.8f, 16f, 17.2f, 18.4f, 19.6f, 20.8f };

        [SerializeField] private float[] percentFatalBond = new float[10]
            { 40f, 45f, 50f, 55f, 60f, 65f, 70f, 75f, 80f, 85f };

        public override void OnSetUpgrade(int skillId, int level)
        {
            switch (skillId)
            {
                case 0:
                    // Only modifier index 0 of the damage source is overwritten, and each call
                    // replaces the previous level's value.
                    _devastatingStrikeDamage.DamageSource.SetModifierValue(0,
                        ConvertPercentageToAttributeValue(DevastatingStrikeDamages[level] / 100f));
                    break;
                case 1:
                {
                    // Only the first status in the task's `Statuses` list is changed, and it must
                    // carry a `BaseStatus` component.
                    _tauntEnemy.Statuses[0].GetComponent<BaseStatus>().Duration = TauntDuration[level];
                    var tauntArmorStatus = _tauntArmor.Statuses[0].GetComponent<AttributeStatus>();
                    tauntArmorStatus.Duration = TauntDuration[level];
                    // `Mod.Value` is set on the status component itself, so the armor buff is a
                    // fraction such as 0.12 and not a flat amount.
                    tauntArmorStatus.Mod.Value = TauntArmor[level] / 100f;
                    break;
                }
                case 2:
                {
                    var tankerRageStatus = _tankerRage.Statuses[0].GetComponent<CompositeStatus>();
                    // The duration stays at 9 on every level; only the attack bonus grows.
                    tankerRageStatus.Duration = 9f;
                    // Precondition: the third sub-status (index 2) must carry `TankerRage`,
                    // otherwise `GetComponent` yields null and the next line throws.
                    var tankerRageBuff = tankerRageStatus.SubStatuses[2].GetComponent<TankerRage>();
                    tankerRageBuff.PercentAttackAdd = PercentAttackAdd[level] / 100f;
                    break;
                }
                case 3:
                    _reflectDamage.ReflectPercentage = percentReflectDamage[level] / 100f;
                    break;
                case 4:
                    // Level 2 gives 12.4, so `BlockingDamage` blocks on 12.4% of the hits the
                    // caster takes.
                    _blockingDamage.BlockedChance = percentRateBlock[level] / 100f;
                    break;
                case 5:
                    _fatalBondDamage.DamageSource.SetModifierValue(0,
                        ConvertPercentageToAttributeValue(percentFatalBond[level] / 100f));
                    break;
                default:
                    break;
            }
        }
    }
}
