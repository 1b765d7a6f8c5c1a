/*
 * Applies per-level values to the little doctor hero's skills. OnSetUpgrade maps a skill id to one
 * skill and writes the table entry at the zero-based level; with ten entries per table, levels 0
 * to 9 are valid. Percent tables are divided by 100, while duration tables are written in seconds
 * as they stand. Several writes land on prefabs or status objects, so they affect what gets
 * spawned or applied afterwards.
 */
using UnityEngine;
using Framework.Status;
using Framework.Skill;
using Framework.Character;

namespace Framework.Attributes
{
    public class HeroLittleDoctorUpgrader : BaseLevelUpgrader
    {
        [SerializeField]
        Summon _summonTotem;
        [SerializeField]
        HolyBurst _holyBurst;
        [SerializeField]
        Buff _antiMagic;
        [SerializeField]
        Medicine _medicine;
        [SerializeField]
        BuffByHealthLost _windRun;
        [SerializeField]
        Buff _ironPain;

        /// <summary>
        /// Percent of the master's max health per heal. Level 3 gives 1.8 / 100 = 0.018.
        /// </summary>
        [SerializeField]
        float[] HealingTotemPercentages = new float[]
        {
            1.2f, 1.4f, 1.6f, 1.8f, 2f, 2.2f, 2.4f, 2.6f, 2.8f, 3f
        };
        [SerializeField]
        float[] HolyBurstDamages = new float[]
        {
            124f, 136.22f, 145.32f, 158.44f, 169.32f, 178.12f, 189.26f, 201.42f, 217.23f, 232.55f
        };
        [SerializeField]
        float[] AntiMagicDurations = new float[]
        {
            5f, 5.5f, 6f, 6.5f, 7f, 7.5f, 8f, 8.5f, 9f, 9.5f
        };
        [SerializeField]
        float[] MedicineChances = new float[]
        {
            10f, 11f, 12f, 13f, 14f, 15f, 16f, 17f, 18f, 19f
        };
        [SerializeField]
        float[] WindRunMS = new float[]
        {
            3f, 4f, 5f, 6f, 7f, 8f, 9f, 10f, 11f, 12f
        };
        [SerializeField]
        float[] IronPainDurations = new float[]
        {
            5f, 6f, 7f, 8f, 9f, 10f, 11f, 12f, 13f, 14f
        };

        public override void OnSetUpgrade(int skillId, int level)
        {
            switch (skillId)
            {
                case BasicSkillId.FIRST:
                    // Edits the first minion prefab, so only totems summoned after this call heal
                    // at the new rate.
                    _summonTotem.MinionPrefabs[0].Prefab.GetComponent<LittleDoctorTotemHealing>().HealingPercentage = HealingTotemPercentages[level] / 100;
                    break;
                case BasicSkillId.SECOND:
                    _holyBurst.DebuffStatus.GetComponent<Vulnerable>().ReceiveMoreDamagePercentage = HolyBurstDamages[level] / 100;
                    break;
                case BasicSkillId.THIRD:
                    // Every status of the buff gets the same duration, unlike SIXTH, which sets
                    // only the first status.
                    foreach(var antiMagicPrefab in _antiMagic.Statuses)
                    {
                        antiMagicPrefab.GetComponent<BaseStatus>().Duration = AntiMagicDurations[level];
                    }
                    break;
                case BasicSkillId.FORTH:
                    _medicine.ChanceToSpawn = MedicineChances[level] / 100;
                    break;
                case BasicSkillId.FIFTH:
                    // Level 4 writes 7 / 100 = 0.07.
                    _windRun.PercentBuffAdd = WindRunMS[level] / 100;
                    break;
                case BasicSkillId.SIXTH:
                    _ironPain.Statuses[0].GetComponent<BaseStatus>().Duration = IronPainDurations[level];
                    break;
            }
        }
    }
}
