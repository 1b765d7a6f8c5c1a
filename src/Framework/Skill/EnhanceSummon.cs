/*
 * Listens to a Summon skill's minion event while enabled and adds each configured modifier to
 * every newly summoned minion's attributes. Modifiers are added with a null source, and the same
 * modifier objects from the ModifierData entries are passed for every minion.
 */
using Framework.Attributes;
using TelraNor.EventSystem;
using UnityEngine;

namespace Framework.Skill
{
    public class EnhanceSummon : BaseSkill
    {
        [SerializeField]
        private Summon _summonSkill;
        [SerializeField]
        private ModifierData[] _minionBuff;
        
        public ModifierData[] BuffData { get { return _minionBuff; } }

        protected override void OnEnable() {
            base.OnEnable();
            // Subscribing here and unsubscribing in OnDisable keeps the handler from running while
            // this skill is disabled. _summonSkill must be assigned before enabling.
            _summonSkill.OnSummonMinionEvent += OnSummon;

        }

        protected override void OnDisable() {
            base.OnDisable();
            _summonSkill.OnSummonMinionEvent -= OnSummon;
        }
        
        private void OnSummon(Character.Actor minion) {
            foreach (var data in _minionBuff)
            {
                minion.Attribute.AddModifier(data.AttributeName, data.Modifier, null);
            }
        }

    }
}
