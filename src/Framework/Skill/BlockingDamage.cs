/*
 * Reduces damage aimed at the caster by a fixed fraction, on a random chance. It listens for the
 * "begincal" message, which carries attacker, defender, damage source and skill id, while the
 * component is enabled. When the caster is the defender and the chance roll succeeds, it lowers
 * the damage source's value in place before the damage is calculated.
 */
using UnityEngine;
using TelraNor.Util;
using TelraNor.EventSystem;
using Framework.Damage;
using Framework.Character;

namespace Framework.Skill
{
    public class BlockingDamage : BaseSkill
    {
        [SerializeField, Range(0f, 1f)] private float _blockedChance;
        [SerializeField, Range(0f, 1f)] private float _blockedPercent;
        
        protected override void OnEnable()
        {
            base.OnEnable();
            // The listener is added here and removed in `OnDisable`, so a disabled component never
            // changes damage.
            Messenger.AddListener<Actor, Actor, DamageSource, int>("begincal", OnBeforeCalculation);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            Messenger.RemoveListener<Actor, Actor, DamageSource, int>("begincal", OnBeforeCalculation);
        }
        
        private void OnBeforeCalculation(Actor attacker, Actor defender, DamageSource source, int skillId)
        {
            // Every damage calculation raises the message, so damage aimed at other actors is
            // ignored here.
            if (defender != this.Caster)
                return;

            if (MathUtils.RandomBoolean(_blockedChance))
            {
                // Worked example: a value of 200 with a percent of 0.3 gives a modifier of 60,
                // leaving 140.
                float damageModifier = source.Value * BlockedPercent;
                // The clamp keeps the result between 0 and the original value, even when the
                // percent exceeds 1.
                source.Value = Mathf.Clamp(source.Value - damageModifier, 0f, source.Value);
            }
        }

        /// <summary>
        /// There is no setter, so the percent can only be changed in the inspector.
        /// </summary>
        public float BlockedPercent { get { return _blockedPercent; } }

        public float BlockedChance
        {
            get { return _blockedChance; }
            // Unlike the inspector range, the setter does not clamp; `HeroHeavyUpgrade` writes
            // fractions through it.
            set { _blockedChance = value; }
        }
    }
}
