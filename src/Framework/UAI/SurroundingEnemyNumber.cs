/*
 * Counts in-sight enemies within a squared radius of the actor and scales the count by one
 * hundredth.
 */
using UtilityAI;
using Framework.Character;
using UnityEngine;

namespace Framework.UAI
{
    public class SurroundingEnemyNumber : ContextualScorer
    {
        [SerializeField]
        private float _sqrRadius;

        protected override float RawScore(IContext context)
        {
            ActorContext actorContext = context as ActorContext;
            Actor actor = actorContext.Actor;
            float score = 0f;
            foreach (Actor target in actor.TargetFinder.InSightEnemy)
            {
                float distance = Vector3.SqrMagnitude(actor.CachedTransform.position - target.CachedTransform.position);
                if (distance <= _sqrRadius)
                {
                    score += 1f;
                }
            }
            // Example: three enemies inside the radius give 0.03.
            return score / 100f;
        }
    }
}
