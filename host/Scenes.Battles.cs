using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Framework;
using Framework.AI;
using Framework.Attributes;
using Framework.Character;
using Framework.Damage;
using Framework.Item;
using Framework.PathFinding;
using Framework.Skill;
using Framework.Status;
using Framework.Talent;
using Framework.UI;
using Spine.Unity;
using TelraNor.AI;
using TypeReferences;
using UnityEngine;
using Attribute = TelraNor.Attributes.Attribute;

namespace Host
{
    /// <summary>
    /// The battle scenes (GamePlay, DeadCity, ChaoGate): the mode's controller with its helpers, linked as the
    /// inspector links them, the target registry and ground grid; and the hero and monster prefabs under the
    /// Resources paths the code loads (placeholder actors: the stats come from the tables).
    /// </summary>
    public static partial class Scenes
    {
        private const int ActorLayer = 8;

        static partial void RegisterBattles()
        {
            Engine.RegisterScene("GamePlay", () => Battle<UIGamePlayTest, SpawnEnemiesTest>());
            Engine.RegisterScene("DeadCity", () => Battle<DeadCityGamePlay, SpawnEnemiesDeadCity>());
            Engine.RegisterScene("ChaoGate", () => Battle<UIChaoGateController, SpawnEnemiesChaoGate>());
            string[] heroes = GameManager.nameLoadResourceHeroes;
            for (int i = 0; i < heroes.Length; i++)
            {
                ActorPrefab("BaseFramework/Prefabs/Heroes-Fixed/" + heroes[i], i, 0);
            }
            foreach (string drop in new[] { "GoldDrop", "goldSmallDrop", "gemDrop", "soulDrop" })
            {
                Engine.RegisterPrefab("UIGP/" + drop, () =>
                {
                    GameObject go = new GameObject(drop);
                    go.tag = char.ToUpper(drop[0]) + drop.Substring(1);
                    go.AddComponent<CircleCollider2D>().isTrigger = true;
                    go.AddComponent<AllDrop>();
                    return go;
                });
            }
            GameObject runeStatus = Engine.RegisterPrefab(null, () =>
            {
                Healing healing = new GameObject("RuneHealing").AddComponent<Healing>();
                healing.HealthPercentage = 0.1f;
                SetField(healing, "_duration", 3f);
                return healing.gameObject;
            });
            for (int i = 0; i < 6; i++)
            {
                Engine.RegisterPrefab("Rune/Rune" + i, () =>
                {
                    GameObject go = new GameObject("Rune");
                    go.AddComponent<CircleCollider2D>().isTrigger = true;
                    go.AddComponent<RuneController>().Status = runeStatus; // each rune's own status is prefab data: a heal stands in
                    return go;
                });
            }
            string[] monsters = Names("_nameResourcePrefabs");
            for (int i = 0; i < monsters.Length; i++)
            {
                ActorPrefab(Monsters + monsters[i], i, 1);
            }
            string[] elites = Names("_nameResourceElte");
            for (int i = 0; i < elites.Length; i++)
            {
                ActorPrefab(Monsters + elites[i], 50 + i, 1);
            }
        }

        private const string Monsters = "BaseFramework/Prefabs/Monsters_Story/";

        /// <summary>A name table of the story spawner (the monster prefabs it loads).</summary>
        private static string[] Names(string table)
        {
            return (string[])typeof(SpawnEnemiesTest).GetField(table, BindingFlags.Instance | BindingFlags.NonPublic)
                .GetValue(Activator.CreateInstance(typeof(SpawnEnemiesTest)));
        }

        private static void Battle<TMode, TSpawn>() where TMode : MonoBehaviour where TSpawn : SpawnEnemiesTest
        {
            GameObject registry = new GameObject("GlobalTargetFinder");
            BoxCollider2D field = registry.AddComponent<BoxCollider2D>();
            field.isTrigger = true;
            field.size = new Vector2(200f, 100f);
            SetField(registry.AddComponent<GlobalTargetFinder>(), "_actorMask", (LayerMask)(1 << ActorLayer));
            GridContainer grid = Add<GridContainer>();
            SetField(grid, "_agentLayers", new[] { AgentLayer.GROUND });
            SetField(grid, "_widthCellNumber", 10);
            SetField(grid, "_heightCellNumber", 10);
            GridManager grids = Add<GridManager>();
            SetField(grids, "_grids", new[] { grid });
            SetField(grids, "_obstacleRoot", new GameObject("Obstacles").transform);

            Add<EventManager>();
            TMode mode = Add<TMode>();
            mode.gameObject.AddComponent<ShowUI>();
            SetField(mode, "TextLevelHero", Enumerable.Range(0, 3).Select(i => Add<UnityEngine.UI.Text>()).ToArray());
            TSpawn spawn = Add<TSpawn>();
            spawn.AllPrefab = new GameObject[85];
            spawn.AllElite = Names("_nameResourceElte").Select(name => Resources.Load<GameObject>(Monsters + name)).ToArray();
            spawn.AllElite.CopyTo(spawn.AllPrefab, 50); // elite ids 50-54 are under 80, so InstanceChild takes them from AllPrefab
            spawn.AllGhost = Enumerable.Repeat(ActorPrefab(null, 200, 1), 6).ToArray();
            spawn.AllGhostWhite = Enumerable.Repeat(ActorPrefab(null, 201, 1), 4).ToArray();
            spawn.BossTut = ActorPrefab(null, 84, 1); // the tutorial battle's boss, with the stats of id 84 as the spawner reads them
            TalentManager talents = Add<TalentManager>();
            SetField(talents, "_folderPaths", new string[0]);
            SetField(talents, "_talents", new List<BaseTalent>());
            SetField(talents, "_talentGroups", Array.CreateInstance(typeof(TalentManager).GetNestedType("TalentGroup", BindingFlags.NonPublic), 0));
            SetField(Add<ItemManager>(), "_items", new GameObject[0]);
            SetSkillGamePlay skills = Add<SetSkillGamePlay>();
            skills._actors = new Actor[3];
            skills.ImageSkill = Enumerable.Range(0, 6).Select(i => Add<UnityEngine.UI.Image>()).ToArray();
            GameObject mission = new GameObject("MissionGP");
            TextMissionGamePlay texts = mission.AddComponent<TextMissionGamePlay>();
            texts.textMission = Enumerable.Range(0, 3).Select(i => Add<UnityEngine.UI.Text>()).ToArray();
            texts.textChallenge = Enumerable.Range(0, 2).Select(i => Add<UnityEngine.UI.Text>()).ToArray();
            mission.AddComponent<UIMissionChallenge>().tickComplete = Enumerable.Range(0, 3).Select(i => new GameObject("Tick")).ToArray();
            UIGamePlayTest story = mode as UIGamePlayTest;
            if (story != null)
            {
                story._MissionGP = mission;
            }
            List<MonoBehaviour> parts = new List<MonoBehaviour> { mode, mode.GetComponent<ShowUI>(), spawn, mission.GetComponent<UIMissionChallenge>(), skills,
                Add<SetDataHeroesGamePlay>(), Add<SetDataEnemiesGamePlay>(), Add<SetTextTimeBattle>(),
                Add<RunReadyGo>(), Add<StatusGamePlay>(), Add<PrefabGamePlay>(), Add<LootJobManager>(), Add<ETCJoystick>(),
                Add<TextHealthBar>(), Add<TextHealthBar>(), Add<TextHealthBar>() };
            if (story != null)
            {
                parts.Add(Add<DropAllGamePlay>()); // the story stage's drops and exp; the other modes have none
            }
            foreach (MonoBehaviour part in parts.Distinct())
            {
                Link(part, parts);
            }
        }

        /// <summary>Points each unset field of a component type (or array of one) at the scene's parts of that type.</summary>
        private static void Link(MonoBehaviour part, List<MonoBehaviour> parts)
        {
            foreach (FieldInfo f in part.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                Type type = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
                MonoBehaviour[] found = parts.Where(type.IsInstanceOfType).Distinct().ToArray();
                if (f.GetValue(part) != null || found.Length == 0 || !typeof(MonoBehaviour).IsAssignableFrom(type))
                {
                    continue;
                }
                if (f.FieldType.IsArray)
                {
                    Array all = Array.CreateInstance(type, found.Length);
                    Array.Copy(found, all, found.Length);
                    f.SetValue(part, all);
                }
                else
                {
                    f.SetValue(part, found[0]);
                }
            }
        }

        /// <summary>
        /// An actor prefab as the game's would hold it: actor, health, attributes, engines, the closest-target
        /// query, a damage dealer, skills 0-2 and 6, idle, loot, win and death states and a brain that dies at
        /// zero health; heroes (team 0) also have the player input, path finder, loot collector, upgrader and
        /// cast-skill state.
        /// </summary>
        private static GameObject ActorPrefab(string path, int id, int team)
        {
            return Engine.RegisterPrefab(path, () =>
            {
                GameObject go = new GameObject(Path.GetFileName(path ?? "Ghost"));
                go.layer = ActorLayer;
                go.tag = team == 0 ? "Hero" : "Enemy";
                GameObject graphic = new GameObject("Graphic");
                graphic.AddComponent<SkeletonAnimation>();
                graphic.AddComponent<EquipmentController>();
                graphic.transform.SetParent(go.transform);
                foreach (int skillId in new[] { 0, 1, 2, 6 })
                {
                    BaseSkill skill = new GameObject("Skill" + skillId).AddComponent<InstantSkill>();
                    SetField(skill, "_id", skillId);
                    SetField(skill, "_cooldown", new Attribute());
                    foreach (string unityEvent in new[] { "_onCasting", "_onExit", "_onInterrupt" })
                    {
                        SetField(skill, unityEvent, new UnityEngine.Events.UnityEvent());
                    }
                    skill.transform.SetParent(go.transform);
                }
                CircleCollider2D los = new GameObject("LOS").AddComponent<CircleCollider2D>();
                los.transform.SetParent(go.transform);
                los.isTrigger = true;
                los.radius = 10f;
                los.gameObject.AddComponent<Rigidbody2D>().isKinematic = true; // its own body, so sight contacts miss the hero's CollectAllItems (the engine's layer matrix)
                AttributeGroup attributes = go.AddComponent<AttributeGroup>();
                SetField(attributes, "_attributes", new[] { "hp", "attack", "armor", "antimagic", "evasion", "crit", "crit mul",
                    "dmg receive mul", "backstab mul", "speed", "attack speed", "cd mod", "time cd" }.Select(n => new AttributeData(n, n == "hp" ? 100f : 1f)).ToArray());
                DamageSource source = new DamageSource();
                SetField(source, "_damage", new Attribute());
                DamageDealer dealer = go.AddComponent<DamageDealer>();
                SetField(dealer, "_source", source);
                dealer.BaseDamageAttribute = attributes;
                Actor actor = go.AddComponent<Actor>();
                actor.TeamId = team;
                SetField(actor, "_id", id);
                SetField(actor, "_rigidBody", go.AddComponent<Rigidbody2D>());
                SetField(actor, "_collider", go.AddComponent<CircleCollider2D>());
                SetField(actor, "_losTrigger", los);
                SetField(actor, "_attribute", attributes);
                SetField(actor, "_statusEngine", go.AddComponent<StatusEngine>());
                SetField(actor, "_damageCalculator", go.AddComponent<DamageCalculator>());
                SetField(actor, "_animationEngine", go.AddComponent<AnimationEngine>());
                SetField(actor, "_skillEngine", go.AddComponent<SkillEngine>());
                SetField(actor, "_targetFinder", go.AddComponent<TargetFinder>());
                MachineBrain brain = ScriptableObject.CreateInstance<MachineBrain>();
                BrainTransition dead = new BrainTransition();
                SetField(dead, "_decision", ScriptableObject.CreateInstance<AIDead>());
                SetField(dead, "_trueState", new ClassTypeReference(typeof(ActorDeathState)));
                SetField(dead, "_falseState", new ClassTypeReference((Type)null));
                SetField(brain, "_coreTransitions", new[] { dead });
                SetField(actor, "_brain", brain);
                if (team == 0)
                {
                    go.AddComponent<MovementEngine>();
                    go.AddComponent<PathFinder>();
                    SetField(actor, "_playerInput", go.AddComponent<PlayerInput>());
                    SetField(actor.PlayerInput, "_ignoreTasks", new TelraNor.TaskManagement.Task[0]);
                    go.AddComponent<CollectAllItems>();
                    go.AddComponent<Upgrader>();
                    go.AddComponent<ActorCastSkillState>();
                }
                else
                {
                    go.AddComponent<DefaultMovementEngine>();
                }
                foreach (BaseMovementEngine engine in go.GetComponents<BaseMovementEngine>())
                {
                    engine.MovementBound = new TelraNor.Util.Bound2D();
                }
                go.AddComponent<ClosestTargetQuery>();
                go.AddComponent<Health>();
                go.AddComponent<ActorAttributeUpdater>();
                go.AddComponent<ActorPooling>();
                go.AddComponent<ActorIdleState>();
                go.AddComponent<ActorLootState>();
                go.AddComponent<ActorWinState>();
                go.AddComponent<ActorDeathState>();
                return go;
            });
        }

        /// <summary>Sets an inspector field, public or private, declared on the type or a base.</summary>
        public static void SetField(object target, string name, object value)
        {
            Type type = target.GetType();
            while (type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) == null)
            {
                type = type.BaseType;
            }
            type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        }

        /// <summary>The prefab's skill: a placeholder has no effect to play, so its cast ends at once and its cooldown runs.</summary>
        private class InstantSkill : BaseSkill
        {
            protected override void OnCasting()
            {
                IsExecuting = false;
            }
        }

        /// <summary>The prefab's per-hero skill upgrader; a placeholder hero has no skill values to upgrade.</summary>
        private class Upgrader : BaseLevelUpgrader
        {
            public override void OnSetUpgrade(int skillId, int level)
            {
            }
        }
    }
}
