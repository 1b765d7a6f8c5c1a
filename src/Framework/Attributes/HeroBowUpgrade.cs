/*
 * Pushes per-level numbers into the bow hero's skills, mostly by editing the prefabs those skills
 * spawn, so later spawns carry the new values. OnSetUpgrade picks the skill by id and reads the
 * arrays at the zero-based level. Two damage-over-time values are computed from the actor's attack
 * at the moment of the call. A later change to attack reaches them only when OnSetUpgrade runs
 * again.
 */
using UnityEngine;
using Framework.Status;
using Framework.Tasks;
using Framework.Skill;
using Framework.Damage;

namespace Framework.Attributes
{
    public class HeroBowUpgrade : BaseLevelUpgrader
    {
        [SerializeField]
        RangeTask _shackle;

        [SerializeField]
        RangeTask _lightingBombDamage;

        [SerializeField]
        DamageDealer _balisticShotDamage;

        [SerializeField]
        IncreaseCritRateOvertime _buffCritOvertime;

        /// <summary>
        /// Has no default entries. The inspector must fill at least as many entries as the highest
        /// level passed in.
        /// </summary>
        [SerializeField]
        float[] CritRateOvertimeBuff;

        [SerializeField]
        SwapSkillOnCasting _doubleArrow;

        [SerializeField]
        BuffOnAttack _crysisDamage;

        /// <summary>
        /// Like CritRateOvertimeBuff, this is filled only in the inspector and must cover every
        /// level used.
        /// </summary>
        [SerializeField]
        float[] CrysisDamageBuff;

        [SerializeField]
        float[] ShackleTime = new float[]
        {
            4f, 4.15f, 4.3f, 4.45f, 4.6f, 4.75f, 4.9f, 5.05f, 5.2f, 5.35f
        };

        [SerializeField]
        int[] ShackleNumberTarget = new int[]
        {
            4, 4, 4, 4, 5, 5, 5, 6, 6, 6
        };

        [SerializeField]
        float[] LightingBombDamages = new float[]
        {
            155.72f, 161.29f, 172.42f, 183.27f, 195.99f, 210.79f, 222.87f, 235.99f, 258.79f, 275.87f
        };

        [SerializeField]
        float[] BalisticShotDamages = new float[]
        {
            121f, 145.2f, 159.72f, 175.69f, 193.26f, 212.58f, 233.84f, 257.23f, 282.95f, 311.24f
        };

        [SerializeField]
        float[] DoubleArrowRate = new float[]{ 20f, 25f, 30f, 35f, 40f, 45f, 50f, 55f, 60f, 65f };

        public override void OnSetUpgrade(int skillId, int level)
        {
            switch(skillId)
            {
                case BasicSkillId.FIRST:
                    // The shackle bullet prefab must carry an AreaDamageTask in its children and a
                    // StatusDamageEffect whose status prefab is a CompositeStatus.
                    var damageShackle = _shackle.BulletPrefab.GetComponentInChildren<AreaDamageTask>();
                    damageShackle.TargetNumber = ShackleNumberTarget[level];

                    var effect = _shackle.BulletPrefab.GetComponent<StatusDamageEffect>();
                    var status = effect.StatusPrefab.GetComponent<CompositeStatus>();
                    status.Duration = ShackleTime[level];

                    // Index 1 of the composite's sub-statuses must be a DamageOvertime. Otherwise
                    // the cast yields null and the next line throws.
                    var damageToShackle = (status.SubStatuses[1] as DamageOvertime);
                    // Fixed from attack at call time. With attack 200, Damage becomes 200 × 0.6455
                    // = 129.1.
                    damageToShackle.Damage = Actor.Attribute.GetAttributeValue("attack") * 0.6455f;

                    break;
                case BasicSkillId.SECOND:
                    var damageDealer = _lightingBombDamage.BulletPrefab.GetComponent<StatusDamageEffect>().StatusPrefab.GetComponent<DamageDealer>();
                    // Binds the prefab's damage dealer to this actor's attributes before its
                    // percentage modifier is set.
                    damageDealer.BaseDamageAttribute = Actor.Attribute;
                    damageDealer.DamageSource.SetModifierValue(0, ConvertPercentageToAttributeValue(LightingBombDamages[level] / 100));

                    // Walks from the bomb's spawned residue prefab down to its DamageOvertime.
                    // Each link in this chain must exist on the prefabs.
                    var residueDamages = damageDealer.GetComponent<Tasks.SpawnGameObject>().Prefab.GetComponent<Character.StatusSurfaceIdleState>().StatusPrefab.GetComponent<DamageOvertime>();
                    residueDamages.Damage = Actor.Attribute.GetAttributeValue("attack") * 0.344f;
   
                    break;
                case BasicSkillId.THIRD:  
                    _balisticShotDamage.DamageSource.SetModifierValue(0, ConvertPercentageToAttributeValue(BalisticShotDamages[level] / 100));
                    break;
                case BasicSkillId.FORTH:
                    _buffCritOvertime.BuffPercentagePerSec = CritRateOvertimeBuff[level] / 100;
                    break;
                case BasicSkillId.FIFTH:
                    // Level 0 gives 20 / 100 = 0.2 as the chance.
                    _doubleArrow.Chance = DoubleArrowRate[level] / 100;
                    break;
                case BasicSkillId.SIXTH:
                    _crysisDamage.BuffData.Value = CrysisDamageBuff[level] / 100;
                    break;
            }
        }
    }
}
