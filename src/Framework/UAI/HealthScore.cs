/*
 * Scores the actor by its current health percentage, read straight from its health component.
 */
using UnityEngine;
using UtilityAI;

namespace Framework.UAI
{
    public class HealthScore : ContextualScorer
    {
        protected override float RawScore(IContext context)
        {
            ActorContext actorContext = context as ActorContext;
            return actorContext.Actor.Health.CurrentHealthPercentage;
        }
    }
}
