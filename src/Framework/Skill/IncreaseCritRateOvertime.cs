/*
 * While the skill executes, a PercentAdd modifier sits on the caster's "crit" attribute and grows
 * by `_buffPercentagePerSec` after each full second. A "crit" message naming the caster as
 * attacker zeroes the modifier's value, so the buildup restarts from nothing. One modifier
 * instance is created in Awake and reused: it is added on cast, mutated in place while executing,
 * and removed on exit.
 */
using UnityEngine;

using TelraNor.EventSystem;
using TelraNor.Attributes;

using Framework.Character;

namespace Framework.Skill
{
    public class IncreaseCritRateOvertime : BaseSkill
    {
        [SerializeField] private float _buffPercentagePerSec;

        /// <summary>
        /// Because this same object is what was added to the attribute, changing its Value changes
        /// the live bonus without re-adding it.
        /// </summary>
        private AttributeModifier _mod;
        private float _timer;

        /// <summary>
        /// Setting this after Awake changes later per-second increments but not the modifier's
        /// starting value, which was copied in Awake.
        /// </summary>
        public float BuffPercentagePerSec { get { return _buffPercentagePerSec; } set { _buffPercentagePerSec = value; } }

        protected override void OnEnable()
        {
            base.OnEnable();

            Messenger.AddListener<Actor, Actor>("crit", OnCrit);
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            Messenger.RemoveListener<Actor, Actor>("crit", OnCrit);
        }

        protected override void Awake()
        {
            base.Awake();

            // The modifier starts at one step's worth, so the bonus is already nonzero when first
            // added.
            _mod = new AttributeModifier(_buffPercentagePerSec, AttributeModType.PercentAdd);
        }

        protected override void OnCasting()
        {
            base.OnCasting();

            // Add modifer when casting
            Caster.Attribute.AddModifier("crit", _mod, this);
        }

        protected override void OnExecuting()
        {
            base.OnExecuting();

            _timer += Time.deltaTime;
            // The timer is reset to 0 rather than reduced by 1, so any overshoot past the second
            // is dropped. With a step of 0.3, the value goes 0.3, 0.6, 0.9, 1.2 over three
            // seconds.
            if (_timer >= 1.0f)
            {
                _mod.Value += _buffPercentagePerSec;
                _timer = 0;
            }
        }

        private void OnCrit(Actor attacker, Actor defender)
        {
            // Compares instance IDs so only crits dealt by this caster reset the buildup.
            if (attacker == null || attacker.gameObject.GetInstanceID() != Caster.gameObject.GetInstanceID())
            {
                return;
            }

            // The timer is not reset here, so the next increment still arrives when the current
            // second completes.
            _mod.Value = 0;
        }

        protected override void OnExit()
        {
            base.OnExit();
            Caster.Attribute.RemoveModifier("crit", _mod);
        }
    }
}
