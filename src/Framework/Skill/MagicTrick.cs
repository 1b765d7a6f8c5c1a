/*
 * Passive that raises the target count of the linked `RiskyDice` when the caster gets a kill. It
 * listens for "killby" while unlocked and enabled. Only kills made by the caster with skill id 0
 * count, and each one adds a single target until `_maxDice` is reached. The count is never lowered
 * here.
 */
using TelraNor.Util;
using TelraNor.EventSystem;
using Framework.Character;
using UnityEngine;
using Spine;

namespace Framework.Skill
{
    public class MagicTrick : PassiveSkill
    {
        [SerializeField] private RiskyDice _riskyDice;
        [SerializeField, Range(1, 10)] private int _maxDice;

        public MagicTrick()
        {
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (!IsLocked)
            {
                // Subscription is tied to the unlocked state, and `OnDisable` mirrors the same
                // check.
                Messenger.AddListener<Actor, Actor, int>("killby", OnKilledBy);
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            if (!IsLocked)
            {
                Messenger.RemoveListener<Actor, Actor, int>("killby", OnKilledBy);
            }
        }

        private void OnKilledBy(Actor defender, Actor attacker, int skillId)
        {
            // With `_maxDice` 5 and a current count of 4, one kill raises the count to 5, and
            // further kills return here.
            if (attacker == null || attacker != Caster || skillId != 0 ||
                _riskyDice.TargetNumber >= _maxDice)
                return;

            _riskyDice.TargetNumber++;
        }
    }
}
