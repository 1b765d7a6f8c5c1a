using System;
using System.Reflection;
using Framework.AI;
using Framework.Attributes;
using Framework.Character;
using Framework.Damage;
using Framework.PathFinding;
using Framework.Status;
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
    /// that enters the death state at zero health); Set writes a serialized field as the inspector would.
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
            Set(registry.AddComponent<GlobalTargetFinder>(), "_actorMask", (LayerMask)(1 << Layer));

            GameObject grids = new GameObject("GridManager");
            grids.SetActive(false);
            GameObject ground = new GameObject("Ground");
            ground.transform.SetParent(grids.transform);
            GridContainer grid = ground.AddComponent<GridContainer>();
            Set(grid, "_agentLayers", new[] { AgentLayer.GROUND });
            Set(grid, "_widthCellNumber", 10);
            Set(grid, "_heightCellNumber", 10);
            GridManager manager = grids.AddComponent<GridManager>();
            Set(manager, "_grids", new[] { grid });
            Set(manager, "_obstacleRoot", new GameObject("Obstacles").transform);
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
                Set(attributes, "_attributes", new[]
                {
                    new AttributeData("hp", hp), new AttributeData("attack", attack), new AttributeData("armor", 0f),
                    new AttributeData("antimagic", 0f), new AttributeData("evasion", 0f), new AttributeData("crit", 0f),
                    new AttributeData("crit mul", 2f), new AttributeData("dmg receive mul", 1f),
                    new AttributeData("backstab mul", 1f), new AttributeData("speed", 1f)
                });
                DamageSource source = new DamageSource();
                Set(source, "_damage", new Attribute());
                DamageDealer dealer = go.AddComponent<DamageDealer>();
                Set(dealer, "_source", source);
                dealer.BaseDamageAttribute = attributes;

                Actor actor = go.AddComponent<Actor>();
                actor.TeamId = teamId;
                Set(actor, "_rigidBody", go.AddComponent<Rigidbody2D>());
                Set(actor, "_collider", go.AddComponent<CircleCollider2D>());
                Set(actor, "_losTrigger", los);
                Set(actor, "_attribute", attributes);
                Set(actor, "_statusEngine", go.AddComponent<StatusEngine>());
                Set(actor, "_damageCalculator", go.AddComponent<DamageCalculator>());
                Set(actor, "_animationEngine", go.AddComponent<AnimationEngine>());
                Set(actor, "_skillEngine", go.AddComponent<SkillEngine>());
                Set(actor, "_targetFinder", go.AddComponent<TargetFinder>());
                Set(actor, "_brain", Brain(Transition<AIDead>(typeof(ActorDeathState))));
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
            Set(brain, "_coreTransitions", core);
            return brain;
        }

        public static BrainTransition Transition<T>(Type trueState, Type falseState = null) where T : BrainDecision
        {
            BrainTransition transition = new BrainTransition();
            Set(transition, "_decision", ScriptableObject.CreateInstance<T>());
            Set(transition, "_trueState", new ClassTypeReference(trueState));
            Set(transition, "_falseState", new ClassTypeReference(falseState));
            return transition;
        }

        public static void Set(object target, string field, object value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null)
                {
                    f.SetValue(target, value);
                    return;
                }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }
    }
}
