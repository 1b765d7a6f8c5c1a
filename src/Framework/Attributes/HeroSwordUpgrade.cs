/*
 * Applies per-level values to six sword-hero skills. Each branch reads the table entry for the
 * given level and writes it into the referenced damage source, status component or skill field.
 * Damage tables are percentages converted into modifier slot 0, and the armor tables become
 * fractions. The cooldown and stun-duration tables are copied as they are.
 */
using UnityEngine;
using Framework.Damage;
using Framework.Skill;
using Framework.Status;

namespace Framework.Attributes
{
    public class HeroSwordUpgrade : BaseLevelUpgrader
    {
        [SerializeField] private DamageDealer _swordWindDamage;
        [SerializeField] private Buff _dreamShield;
        [SerializeField] private DamageDealer _shockwaveDamage;
        [SerializeField] private AutoSwap _mightySlash;
        [SerializeField] private StatusDamageEffect _soulGuardian;
        [SerializeField] private BuffByHealthLost _powerGuardian;

        [SerializeField] private float[] SwordWindDamages = new float[10]
            { 43.4f, 46.33f, 49.84f, 51.92f, 53.82f, 56.8f, 58.98f, 60.48f, 63.43f, 65.97f };

        [SerializeField] private float[] DreamShieldArmorBuff = new float[10]
            { 10f, 11f, 12f, 13f, 14f, 15f, 17f, 19f, 22f, 25f };

        [SerializeField] private float[] ShockWaveDamages = new float[10]
            { 112f, 123.2f, 135.5f, 149f, 163.9f, 180.3f, 198.4f, 218.2f, 240f, 264.1f };

        /// <summary>
        /// The values shrink as the level rises and are written directly into the `AutoSwap`
        /// period.
        /// </summary>
        [SerializeField] private float[] MightySlashCooldown = new float[10]
            { 30f, 28.5f, 27f, 25.5f, 24f, 22.5f, 21f, 20.5f, 19f, 17.5f };

        [SerializeField] private float[] SoulGuardianStunDurations = new float[10]
            { 0.25f, 0.35f, 0.45f, 0.55f, 0.65f, 0.75f, 0.85f, 0.95f, 1.05f, 1.15f };

        [SerializeField] private float[] PowerGuardianArmor = new float[10]
            { 1.5f, 1.6f, 1.7f, 1.8f, 1.9f, 2f, 2.1f, 2.2f, 2.3f, 2.5f };

        public override void OnSetUpgrade(int skillId, int level)
        {
            switch (skillId)
            {
                case 0:
                    _swordWindDamage.DamageSource.SetModifierValue(0,
                        ConvertPercentageToAttributeValue(SwordWindDamages[level] / 100f));
                    break;
                case 1:
                    // Precondition: the buff's first status must carry a `DreamShield` component.
                    var dreamShield = _dreamShield.GetStatus(0).GetComponent<DreamShield>();
                    dreamShield.ArmorBuff.Value = DreamShieldArmorBuff[level] / 100f;
                    break;
                case 2:
                    _shockwaveDamage.DamageSource.SetModifierValue(0,
                        ConvertPercentageToAttributeValue(ShockWaveDamages[level] / 100f));
                    break;
                case 3:
                    _mightySlash.Period = MightySlashCooldown[level];
                    break;
                case 4:
                    // The duration is written onto the component of the status prefab, so it
                    // applies to whatever later reads the duration from that prefab.
                    _soulGuardian.StatusPrefab.GetComponent<BaseStatus>().Duration = SoulGuardianStunDurations[level];
                    break;
                case 5:
                    // Level 9 gives 2.5, which is stored as 0.025.
                    _powerGuardian.PercentBuffAdd = PowerGuardianArmor[level]/100f;
                    break;
                default:
                    break;
            }
        }
    }
}
