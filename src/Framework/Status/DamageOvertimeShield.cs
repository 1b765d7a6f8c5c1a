/*
 * While active, reduces the damage the parent actor takes and damages nearby enemies at intervals.
 * StartStatus sets the DamageDealer's hit to the actor's current attack value and adds the
 * reduction modifier to "dmg receive mul" with this status as its source. Execute runs a timer
 * that calls DealDamage every _dealDamagePeriod seconds, and End removes every modifier sourced
 * from this status.
 */
using Framework.Attributes;
using Framework.Character;
using Framework.Damage;
using UnityEngine;

namespace Framework.Status
{
    public class DamageOvertimeShield : BaseStatus
    {
        [SerializeField]
        private ModifierData _damageReductionMod;

        [SerializeField]
        private DamageDealer _damageDealer;
       
        [SerializeField, Range(0f, 10)]
        private float _dealDamagePeriod = 1f;

        [SerializeField, Range(0f, 10)]
        private float _radius = 2f;

        private Actor _actor;
        private float _damageTimer;

        public override void StartStatus()
        {
            base.StartStatus();

            _actor = GetComponentInParent<Actor>();

            if (_actor != null)
            {
                _damageTimer = 0f;

                if (_damageDealer != null)
                {
                    // Attack is read only at start, so later changes to attack do not change the
                    // hit value.
                    _damageDealer.DamageSource.Value = _actor.Attribute.GetAttributeValue("attack");
                    _damageDealer.DamageSource.CannotEvade = true;
                }

                _actor.Attribute.AddModifier("dmg receive mul", _damageReductionMod.Modifier, this);
            }
        }

        public override void Execute()
        {
            base.Execute();

            if (_damageDealer != null)
            {
                _damageTimer += Time.deltaTime;

                if (_damageTimer >= _dealDamagePeriod)
                {
                    _damageTimer = 0f;

                    DealDamage();
                }
            }
        }

        private void DealDamage()
        {
            if (_actor != null)
            {
                // Only enemies currently held in the actor's TargetFinder list are checked, and
                // null entries are skipped.
                foreach (var enemy in _actor.TargetFinder.InSightEnemy)
                {
                    if (enemy != null)
                    {
                        // Squared distances are compared to avoid a square root. With _radius 2,
                        // an enemy is hit when its squared distance is 4 or less.
                        var sqrtDist = Vector3.SqrMagnitude(enemy.CachedTransform.position - _actor.CachedTransform.position);

                        if (sqrtDist <= (_radius * _radius))
                        {
                            _damageDealer.DealDamage(_actor, enemy, -999);
                        }
                    }
                }
            }
        }

        protected override void End()
        {
            base.End();

            if (_actor != null)
            {
                // Removing by source takes out the modifier added in StartStatus without having to
                // keep a reference to it.
                _actor.Attribute.RemoveModifiersFromSource(this);
            }
        }
    }
}
