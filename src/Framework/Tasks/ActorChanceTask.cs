/*
 * Rolls a chance read from the caster's named attribute at Begin. On success it sets
 * WaitForParallelTasksCompletions and CompleteWhenAllChildrenStop; on failure it marks itself
 * completed at once. End clears both flags so the next run starts with them unset.
 */
using TelraNor.Util;
using TelraNor.Inspector;

using UnityEngine;

namespace Framework.Tasks
{
    public class ActorChanceTask : SkillTask
    {
        [SerializeField]
        private Keyword _attributeName;

        public override void Begin()
        {
            base.Begin();
            var value = Caster.Attribute.GetAttributeValue(_attributeName);
            if (MathUtils.RandomBoolean(value))
            {
                WaitForParallelTasksCompletions = true;
                CompleteWhenAllChildrenStop = true;
            }
            else
            {
                IsCompleted = true;
            }
        }

        public override void End()
        {
            base.End();
            WaitForParallelTasksCompletions = false;
            CompleteWhenAllChildrenStop = false;
        }
    }
}
