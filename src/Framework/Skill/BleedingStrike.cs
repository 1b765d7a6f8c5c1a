/*
 * Adds a chance-based bleed to the caster's skill with id -1. In Start, if this skill is unlocked,
 * it writes the bleed duration into the bleeding status prefab. It then attaches a
 * StatusDamageEffect carrying that prefab and the chance to that skill's DamageDealer.
 */
using UnityEngine;
using Framework.Status;
using Framework.Damage;

namespace Framework.Skill
{
    public class BleedingStrike : BaseSkill
    {
        [SerializeField] GameObject _bleedingPrefab;
        [SerializeField, Range(0, 1)] float _chance;
        [SerializeField, Range(0, 10)] float _bleedingDuration = 4;

        public float BleedingDuration
        {
            get
            {
                return _bleedingDuration;
            }
            set
            {
                _bleedingDuration = value;
            }
        }

        protected override void Start()
        {
            base.Start();

            if (!IsLocked)
            {
                // The duration is copied into the prefab only here, so a BleedingDuration set
                // after Start does not reach the prefab through this path.
                _bleedingPrefab.GetComponent<BaseStatus>().Duration = _bleedingDuration;

                DamageDealer _damageDealer = Caster.SkillEngine.GetSkillById(-1).GetComponentInChildren<DamageDealer>();

                StatusDamageEffect _bleedEffect = _damageDealer.gameObject.AddComponent<StatusDamageEffect>();
                _bleedEffect.StatusPrefab = _bleedingPrefab;
                _bleedEffect.Chance = _chance;

                _damageDealer.AddEffect(_bleedEffect);
            }
        }
    }
}
