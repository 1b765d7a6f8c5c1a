/*
 * Applies a defender-side temporary modifier to the host actor on each incoming hit, for a fixed
 * number of hits. While enabled it listens to the "begincal" message. Whenever the defender is the
 * host actor, it counts the hit, adds _modData to that actor's damage calculator, and stops the
 * status when the count reaches _hitNumber.
 */
using TelraNor.EventSystem;
using Framework.Attributes;
using Framework.Character;
using Framework.Damage;
using UnityEngine;

namespace Framework.Status
{
    public class TemporaryBuffHitCount : BaseStatus
    {
        [SerializeField]
        private ModifierData _modData;

        [Range(1, 10)]
        [SerializeField]
        private int _hitNumber;
        
        private Actor _actor;
        private int _hitCounter;

        protected override void OnEnable()
        {
            base.OnEnable();
            Messenger.AddListener<Actor, Actor, DamageSource, int>("begincal", OnBeforeDamage);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            Messenger.RemoveListener<Actor, Actor, DamageSource, int>("begincal", OnBeforeDamage);
        }

        public override void StartStatus()
        {
            base.StartStatus();
            // Reset on every start so a reused status counts from zero.
            _hitCounter = 0;
            _actor = GetComponentInParent<Actor>();
        }

        private void OnBeforeDamage(Actor attacker, Actor defender, DamageSource source, int sourceSkillId)
        {
            // Compares instance ids so only hits against this status's own actor count.
            if (_actor == null || defender == null || _actor.gameObject.GetInstanceID() != defender.gameObject.GetInstanceID())
            {
                return;
            }
            _hitCounter++;
            defender.DamageCalculator.AddDefenderTemporaryModifier(_modData.AttributeName, _modData.Modifier);
            // Equality test: with _hitNumber 3, the third matching hit calls Stop.
            if (_hitCounter == _hitNumber)
            {
                Stop();
            }
        }
    }
}
