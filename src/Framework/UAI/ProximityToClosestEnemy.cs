/*
 * Scores with the squared distance to the closest enemy as the target finder reports it, without
 * scaling it.
 */
using UtilityAI;
using Framework.Character;

namespace Framework.UAI
{
    public class ProximityToClosestEnemy : ContextualScorer
    {
        protected override float RawScore(IContext context)
        {
            ActorContext actorContext = context as ActorContext;
            return actorContext.Actor.TargetFinder.SqrDistanceClosestEnemy;
        }
    }
}
