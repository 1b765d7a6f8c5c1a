using System;
using Framework.AI;
using Framework.Attributes;
using Framework.Character;
using Framework.Damage;
using Framework.PathFinding;
using Framework.Status;
using Host;
using Spine.Unity;
using TelraNor.AI;
using TelraNor.StateMachine;
using TypeReferences;
using UnityEngine;
using Attribute = TelraNor.Attributes.Attribute;

namespace Game.Tests
{
    /// <summary>
    /// Minimal battle objects as the game's scenes and prefabs would hold them: World() makes the target registry
    /// and a 10x10 ground grid; Prefab(name, teamId) registers an actor prefab (Actor, Health, AttributeGroup with
    /// the updater, engines, closest-target query, DamageDealer on "attack", idle and death states and a brain
    /// that enters the death state at zero health).
    /// </summary>
    public static class Actors
    {
        public const int Layer = 8;

        public static void World()
        {
            GameObject registry = new GameObject("GlobalTargetFinder");
            BoxCollider2D field = registry.AddComponent<BoxCollider2D>();
            field.isTrigger = true;
            field.size = new Vector2(100f, 100f);
            Scenes.SetField(registry.AddComponent<GlobalTargetFinder>(), "_actorMask", (LayerMask)(1 << Layer));

            GameObject grids = new GameObject("GridManager");
            grids.SetActive(false);
            GameObject ground = new GameObject("Ground");
            ground.transform.SetParent(grids.transform);
            GridContainer grid = ground.AddComponent<GridContainer>();
            Scenes.SetField(grid, "_agentLayers", new[] { AgentLayer.GROUND });
            Scenes.SetField(grid, "_widthCellNumber", 10);
            Scenes.SetField(grid, "_heightCellNumber", 10);
            GridManager manager = grids.AddComponent<GridManager>();
            Scenes.SetField(manager, "_grids", new[] { grid });
            Scenes.SetField(manager, "_obstacleRoot", new GameObject("Obstacles").transform);
            grids.SetActive(true);
        }

        public static GameObject Prefab(string name, int teamId, float hp = 100f, float attack = 10f)
        {
            return Engine.RegisterPrefab(name, () =>
            {
                GameObject go = new GameObject(name);
                go.layer = Layer;
                new GameObject("Graphic").AddComponent<SkeletonAnimation>().transform.SetParent(go.transform);
                CircleCollider2D los = new GameObject("LOS").AddComponent<CircleCollider2D>();
                los.transform.SetParent(go.transform);
                los.isTrigger = true;
                los.radius = 10f;

                AttributeGroup attributes = go.AddComponent<AttributeGroup>();
                Scenes.SetField(attributes, "_attributes", new[]
                {
                    new AttributeData("hp", hp), new AttributeData("attack", attack), new AttributeData("armor", 0f),
                    new AttributeData("antimagic", 0f), new AttributeData("evasion", 0f), new AttributeData("crit", 0f),
                    new AttributeData("crit mul", 2f), new AttributeData("dmg receive mul", 1f),
                    new AttributeData("backstab mul", 1f), new AttributeData("speed", 1f)
                });
                DamageSource source = new DamageSource();
                Scenes.SetField(source, "_damage", new Attribute());
                DamageDealer dealer = go.AddComponent<DamageDealer>();
                Scenes.SetField(dealer, "_source", source);
                dealer.BaseDamageAttribute = attributes;

                Actor actor = go.AddComponent<Actor>();
                actor.TeamId = teamId;
                Scenes.SetField(actor, "_rigidBody", go.AddComponent<Rigidbody2D>());
                Scenes.SetField(actor, "_collider", go.AddComponent<CircleCollider2D>());
                Scenes.SetField(actor, "_losTrigger", los);
                Scenes.SetField(actor, "_attribute", attributes);
                Scenes.SetField(actor, "_statusEngine", go.AddComponent<StatusEngine>());
                Scenes.SetField(actor, "_damageCalculator", go.AddComponent<DamageCalculator>());
                Scenes.SetField(actor, "_animationEngine", go.AddComponent<AnimationEngine>());
                Scenes.SetField(actor, "_skillEngine", go.AddComponent<SkillEngine>());
                Scenes.SetField(actor, "_targetFinder", go.AddComponent<TargetFinder>());
                Scenes.SetField(actor, "_brain", Brain(Transition<AIDead>(typeof(ActorDeathState))));
                go.AddComponent<DefaultMovementEngine>();
                go.AddComponent<ClosestTargetQuery>();
                go.AddComponent<Health>();
                go.AddComponent<ActorAttributeUpdater>();
                go.AddComponent<ActorIdleState>();
                go.AddComponent<ActorDeathState>();
                return go;
            });
        }

        public static Actor Spawn(GameObject prefab, Vector3 position)
        {
            return PoolFactory.Spawn(prefab, position, Quaternion.identity).GetComponent<Actor>();
        }

        /// <summary>A status prefab under the given name: T with its duration, or none when ignoreDuration.</summary>
        public static GameObject Status<T>(string name, float duration, int maxStack = 1, bool ignoreDuration = false) where T : BaseStatus
        {
            return Engine.RegisterPrefab(name, () =>
            {
                T status = new GameObject(name).AddComponent<T>();
                status.Duration = duration;
                status.MaxStack = maxStack;
                status.IgnoreDuration = ignoreDuration;
                return status.gameObject;
            });
        }

        /// <summary>A brain whose transitions are always checked (its core transitions).</summary>
        public static MachineBrain Brain(params BrainTransition[] core)
        {
            MachineBrain brain = ScriptableObject.CreateInstance<MachineBrain>();
            Scenes.SetField(brain, "_coreTransitions", core);
            return brain;
        }

        public static BrainTransition Transition<T>(Type trueState, Type falseState = null) where T : BrainDecision
        {
            BrainTransition transition = new BrainTransition();
            Scenes.SetField(transition, "_decision", ScriptableObject.CreateInstance<T>());
            Scenes.SetField(transition, "_trueState", new ClassTypeReference(trueState));
            Scenes.SetField(transition, "_falseState", new ClassTypeReference(falseState));
            return transition;
        }
    }
}
