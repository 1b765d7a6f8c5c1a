/*
 * Scores 0 while the skill with the configured id is cooling down and 1 when it is not, so a ready
 * skill scores high.
 */
using UnityEngine;
using UtilityAI;

namespace Framework.UAI
{
    public class IsSkillCooldowning : ContextualScorer
    {
        [SerializeField]
        private int _id;

        protected override float RawScore(IContext context)
        {
            ActorContext actorContext = context as ActorContext;
            return actorContext.Actor.SkillEngine.GetSkillById(_id).IsCooldowning ? 0 : 1f;
        }
    }
}
