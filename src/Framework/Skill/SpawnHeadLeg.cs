/*
 * Summons one head and _legPrefab.Amount legs at the caster. Each takes the caster's team and
 * movement bound and any attribute setter, and every leg's TogetherDie is linked to the head. The
 * cast ends inside OnCasting itself, with no animation wait.
 */
using UnityEngine;
using Framework.Character;

namespace Framework.Skill
{
    public class SpawnHeadLeg : BaseSkill
    {
        [SerializeField]
        private Summon.MinionPrefab _headPrefab;
        [SerializeField]
        private Summon.MinionPrefab _legPrefab;

        protected override void Awake()
        {
            base.Awake();

            // Five instances of each prefab are warmed up front.
            PoolFactory.WarmPool(_headPrefab.Prefab, 5);
            PoolFactory.WarmPool(_legPrefab.Prefab, 5);
        }

        protected override void OnCasting()
        {
            base.OnCasting();

            // Spawn Head
            var head = Summoning(_headPrefab);

            // Spawn Leg
            for (int i = 0; i < _legPrefab.Amount; ++i)
            {
                var leg = Summoning(_legPrefab);
                var together = leg.GetComponent<TogetherDie>();
                together.AddLinkedActor(head);
                // Initialize runs after the link, once for each leg.
                together.Initialize();
            }

            IsExecuting = false;
        }

        private Actor Summoning(Summon.MinionPrefab prefab)
        {
            var instance = PoolFactory.Spawn(prefab.Prefab, Caster.CachedTransform.position, Quaternion.identity);
            var actor = instance.GetComponent<Actor>();
            if (actor != null)
            {
                if (prefab.AttributeSetter != null)
                {
                    prefab.AttributeSetter.SetAttributes(actor, Caster);
                }

                actor.TeamId = Caster.TeamId;
                if (Caster.MovementEngine != null && actor.MovementEngine != null)
                {
                    actor.MovementEngine.MovementBound = Caster.MovementEngine.MovementBound;
                }

                // Summons on team 1 are also added to GameManager.AllEnemies. Null is returned
                // when the spawned object has no Actor.
                if (actor.TeamId == 1)
                {
                    GameManager.AllEnemies.Add(instance);
                }

                return actor;
            }

            return null;
        }
    }
}
