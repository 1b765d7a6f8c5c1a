/*
 * Walks the actor's in-sight enemies, keeping those within a set distance and inside an angle
 * range measured from the actor's facing direction, and returns total divided by 100.
 */
using UnityEngine;
using UtilityAI;
using Framework.Character;
using Framework.Damage;

namespace Framework.UAI
{
    public class ThreatAhead : ContextualScorer
    {
        [SerializeField]
        private float _damageWeight;
        [SerializeField]
        private float _healthWeight;

        [SerializeField]
        private float _distance;
        [SerializeField, Header("Angle from -180 to 180 degrees")]
        private float _angleMin;
        [SerializeField]
        private float _angleMax;

        protected override float RawScore(IContext context)
        {
            ActorContext actorContext = context as ActorContext;
            Actor actor = actorContext.Actor;
            float score = 0f;
            float total = 0f;
            foreach (Actor target in actor.TargetFinder.InSightEnemy)
            {
                float distance = Vector3.SqrMagnitude(actor.CachedTransform.position - target.CachedTransform.position);
                // The distance is squared so it can be compared with the squared magnitude without
                // a square root; a distance of 3 is compared against 9.
                if (distance <= _distance * _distance)
                {
                    // Vector3.Angle gives the unsigned angle in degrees between the facing
                    // direction and the direction to the target.
                    float facing = Vector3.Angle(actor.MovementEngine.FacingDirection, target.CachedTransform.position - actor.CachedTransform.position);
                    if (_angleMin <= facing && facing <= _angleMax)
                    {
                    }
                }
            }
            return total / 100f;
        }
    }
}
