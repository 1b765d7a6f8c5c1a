/*
 * Scores 1 when the actor's target finder has an enemy in sight and 0 otherwise.
 */
using UtilityAI;
using Framework.Character;

namespace Framework.UAI
{
    public class FoundEnemy : ContextualScorer
    {
        protected override float RawScore(IContext context)
        {
            ActorContext actorContext = context as ActorContext;
            return actorContext.Actor.TargetFinder.HasEnemyInSight ? 1f : 0;
        }
    }
}
