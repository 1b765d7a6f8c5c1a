/*
 * Listens for "begincal" messages while enabled and reflects part of incoming damage. When the
 * caster is the defender, the damage type matches `_reflectDamageType`, and the attacker stands
 * within `_radius`, it sets its own DamageSource to `_reflectPercentage` of the incoming value. It
 * then has the attacker's DamageCalculator run a calculation with that source and the same
 * attacker and defender.
 */
using UnityEngine;

using TelraNor.EventSystem;

using Framework.Character;
using Framework.Damage;

namespace Framework.Skill
{
    public class ReflectDamage : BaseSkill
    {
        [SerializeField] private float _radius;
        [SerializeField] [Range(0, 1)] private float _reflectPercentage;

        [SerializeField] private DamageType _reflectDamageType;

        [SerializeField] private DamageSource _damageSource;

        public float ReflectPercentage { get { return _reflectPercentage; } set { _reflectPercentage = value; } }

        protected override void OnEnable()
        {
            base.OnEnable();

            Messenger.AddListener<Actor, Actor, DamageSource, int>("begincal", OnBeginCalculation);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            Messenger.RemoveListener<Actor, Actor, DamageSource, int>("begincal", OnBeginCalculation);
        }

        private void OnBeginCalculation(Actor attacker, Actor defender, DamageSource source, int skillId)
        {
            if (defender == null || attacker == null || attacker.DamageCalculator == null || defender != Caster || source.Type != _reflectDamageType)
            {
                return;
            }

            // Is in radius
            float sqrDist = Vector3.SqrMagnitude(attacker.CachedTransform.position - Caster.CachedTransform.position);
            // Squared comparison: a radius of 4 accepts attackers at squared distance up to 16.
            if (sqrDist > _radius * _radius)
            {
                return;
            }

            // The serialized source is overwritten on every reflection. For example, an incoming
            // 80 with a percentage of 0.25 gives 20.
            _damageSource.Value = source.Value * _reflectPercentage;
            bool out_IsCrit = false;
            // The crit flag returned by the calculation is not used.
            attacker.DamageCalculator.CalculateDamage(attacker, defender, _damageSource, out out_IsCrit);
        }
    }
}
