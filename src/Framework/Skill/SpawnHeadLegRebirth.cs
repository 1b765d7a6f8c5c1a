/*
 * Summons a head and _legPrefab.Amount legs like SpawnHeadLeg, but wires them the other way: the
 * head's TogetherDie links every leg, and its RebirthMaster registers each leg as a minion. The
 * master gets the caster's attributes, so a later rebirth copies them.
 */
using System;
using UnityEngine;
using Framework.Character;

namespace Framework.Skill
{
    public class SpawnHeadLegRebirth : BaseSkill
    {
        [SerializeField]
        private Summon.MinionPrefab _headPrefab;
        [SerializeField]
        private Summon.MinionPrefab _legPrefab;

        protected override void Awake()
        {
            base.Awake();

            PoolFactory.WarmPool(_headPrefab.Prefab, 1);
            PoolFactory.WarmPool(_legPrefab.Prefab, 5);
        }

        protected override void OnCasting()
        {
            base.OnCasting();

            // Spawn Head
            var head = Summoning(_headPrefab);

            // Spawn Leg
            var together = head.GetComponent<TogetherDie>();
            var mom = head.GetComponent<RebirthMaster>();
            // This must be set before the ritual ends, since RebirthMaster copies this group into
            // the reborn actor.
            mom.AttributeGroup = Caster.Attribute;
            for (int i = 0; i < _legPrefab.Amount; ++i)
            {
                var leg = Summoning(_legPrefab);
                var minion = leg.GetComponent<RebirthMinion>();

                together.AddLinkedActor(leg);

                // Each leg's RebirthMinion points both at the master and at its own Actor, which
                // the master reads as Minion.
                minion.RebirthMaster = mom;
                minion.Minion = leg;
                mom.AddMinion(minion);
            }
            // Called once, after all legs are linked, so Initialize sees the full set.
            together.Initialize();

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
