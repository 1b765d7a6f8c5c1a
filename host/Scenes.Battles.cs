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
using Framework.Tasks;
using Framework.UI;
using Framework.Util;
using Spine.Unity;
using TelraNor.AI;
using TelraNor.Attributes;
using TelraNor.Bullet2D;
using TelraNor.Inspector;
using TelraNor.TaskManagement;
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
        public const int HeroLayer = 8;
        public const int MonsterLayer = 9;
        private const int ItemLayer = 10;
        private static readonly string[] CoinDrops = { "GoldDrop", "goldSmallDrop", "gemDrop", "soulDrop" };

        static partial void RegisterBattles()
        {
            Engine.RegisterScene("GamePlay", () => Battle<UIGamePlayTest, SpawnEnemiesTest>());
            Engine.RegisterScene("DeadCity", () => Battle<DeadCityGamePlay, SpawnEnemiesDeadCity>());
            Engine.RegisterScene("ChaoGate", () => Battle<UIChaoGateController, SpawnEnemiesChaoGate>());
            string[] heroes = GameManager.nameLoadResourceHeroes;
            for (int i = 0; i < heroes.Length; i++)
            {
                ActorPrefab("BaseFramework/Prefabs/Heroes-Fixed/" + heroes[i], i, 0, i == 1 || i == 4); // the bow and the witch shoot
            }
            foreach (string drop in CoinDrops.Concat(new[] { "ItemDrop", "materialDrop", "materialUpDrop", "materialSpecialDrop", "ancientTokenDrop" }))
            {
                Engine.RegisterPrefab("UIGP/" + drop, () => Drop(drop));
            }
            GameObject heal = HealStatus();
            for (int i = 0; i < 6; i++)
            {
                Engine.RegisterPrefab("Rune/Rune" + i, () =>
                {
                    GameObject go = new GameObject("Rune");
                    go.AddComponent<CircleCollider2D>().isTrigger = true;
                    go.AddComponent<RuneController>().Status = heal; // each rune's own status is prefab data: a heal stands in
                    return go;
                });
            }
            string[] monsters = Names("_nameResourcePrefabs");
            for (int i = 0; i < monsters.Length; i++)
            {
                ActorPrefab(Monsters + monsters[i], i, 1, i == 3 || i == 4); // the bowman and the mage shoot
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
            World();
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
            DeadCityGamePlay city = mode as DeadCityGamePlay;
            if (city != null)
            {
                city.tower = Tower();
                city.tower.transform.position = Vector3.zero; // the arena's middle, where the heroes stand
            }
            UIGamePlayTest story = mode as UIGamePlayTest;
            if (story != null)
            {
                story._MissionGP = mission;
            }
            List<MonoBehaviour> parts = new List<MonoBehaviour> { mode, mode.GetComponent<ShowUI>(), spawn, mission.GetComponent<UIMissionChallenge>(), skills,
                Add<SetDataHeroesGamePlay>(), Add<SetDataEnemiesGamePlay>(), Add<SetTextTimeBattle>(),
                Add<RunReadyGo>(), Add<StatusGamePlay>(), Add<PrefabGamePlay>(), Loot(), Add<ETCJoystick>(),
                Add<TextHealthBar>(), Add<TextHealthBar>(), Add<TextHealthBar>() };
            if (story != null)
            {
                parts.Add(Add<DropAllGamePlay>()); // the story stage's drops and exp; the other modes have none
                parts.Add(Add<MissionGamePlayController>());
            }
            foreach (MonoBehaviour part in parts.Distinct())
            {
                Link(part, parts);
            }
        }

        /// <summary>
        /// The arena's target registry (it lists the actors of each team that enter its field) and the ground grid
        /// that the path finders walk.
        /// </summary>
        public static void World()
        {
            GameObject world = new GameObject("World");
            world.SetActive(false);
            GameObject registry = new GameObject("GlobalTargetFinder");
            registry.transform.SetParent(world.transform);
            BoxCollider2D field = registry.AddComponent<BoxCollider2D>();
            field.isTrigger = true;
            field.size = new Vector2(200f, 100f);
            SetField(registry.AddComponent<GlobalTargetFinder>(), "_actorMask", (LayerMask)(1 << HeroLayer | 1 << MonsterLayer));
            GameObject ground = new GameObject("Ground");
            ground.transform.SetParent(world.transform);
            GridContainer grid = ground.AddComponent<GridContainer>();
            SetField(grid, "_agentLayers", new[] { AgentLayer.GROUND });
            SetField(grid, "_widthCellNumber", 10);
            SetField(grid, "_heightCellNumber", 10);
            GridManager grids = world.AddComponent<GridManager>();
            SetField(grids, "_grids", new[] { grid });
            SetField(grids, "_obstacleRoot", new GameObject("Obstacles").transform);
            world.SetActive(true);
        }

        /// <summary>Sends the AI heroes at a wave's end after the drops within their bound.</summary>
        private static LootJobManager Loot()
        {
            LootJobManager loot = Add<LootJobManager>();
            SetField(loot, "_itemMask", (LayerMask)(1 << ItemLayer));
            SetField(loot, "_lootDistance", 20f);
            return loot;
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
        /// A drop under the tag CollectAllItems reads (an ancient token's is "AncientToken"), that jumps out with AllDrop;
        /// the item and material pickups turn their box and body off when collected, and an item rolls its own stats.
        /// </summary>
        private static GameObject Drop(string name)
        {
            GameObject go = new GameObject(name);
            go.layer = ItemLayer;
            go.tag = name == "ancientTokenDrop" ? "AncientToken" : char.ToUpper(name[0]) + name.Substring(1);
            go.AddComponent<AllDrop>();
            if (CoinDrops.Contains(name))
            {
                go.AddComponent<CircleCollider2D>().isTrigger = true;
                return go;
            }
            go.AddComponent<BoxCollider2D>().isTrigger = true;
            go.AddComponent<Rigidbody2D>().isKinematic = true;
            if (name == "ItemDrop")
            {
                go.AddComponent<ItemDrop>()._SetIt = go.AddComponent<SetDataItemsInGame>();
            }
            else if (name != "ancientTokenDrop")
            {
                go.AddComponent<MaterialDrop>();
            }
            return go;
        }

        /// <summary>
        /// An actor prefab as the game's would hold it: actor, health, attributes, engines, the closest-target
        /// query, a damage dealer, idle, engage, cast-skill, loot, win and death states and the brain that moves
        /// between them; skill -1 the basic attack (a run to the target, then a melee hit or, for a ranged actor,
        /// a bullet), skills 0 and 2 an area hit and skill 1 a heal, each with its cooldown. Heroes (team 0) also
        /// have the player input (whose attack skips the run), the dash (skill 6), path finder, loot collector
        /// and upgrader. The placeholder skeleton holds the animations the tasks play.
        /// </summary>
        public static GameObject ActorPrefab(string path, int id, int team, bool ranged = false)
        {
            GameObject bullet = ranged ? Bullet() : null;
            GameObject heal = HealStatus();
            return Engine.RegisterPrefab(path, () =>
            {
                GameObject go = Body(Path.GetFileName(path ?? "Ghost"), id, team, 100f);
                Actor actor = go.GetComponent<Actor>();
                DamageDealer dealer = go.GetComponent<DamageDealer>();
                SetField(actor, "_skillEngine", go.AddComponent<SkillEngine>());
                SetField(actor, "_targetFinder", go.AddComponent<TargetFinder>());
                List<Task> runs = new List<Task>();
                Skill(go, -1, 0f, runs, Run(ranged ? 5f : 0.8f), ranged ? RangeAttack(dealer, bullet) : MeleeAttack(dealer));
                if (team == 0)
                {
                    Skill(go, 0, 6f, runs, Run(0.8f), Area(dealer, "skill1", 2.5f));
                    Skill(go, 1, 10f, runs, Heal(heal));
                    Skill(go, 2, 12f, runs, Run(0.8f), Area(dealer, "skill3", 3.5f));
                    go.AddComponent<MovementEngine>(); // the joystick's; PlayerInput hands the AI the path finder
                    SetField(actor, "_playerInput", go.AddComponent<PlayerInput>());
                    SetField(actor.PlayerInput, "_ignoreTasks", runs.ToArray());
                    go.AddComponent<CollectAllItems>();
                    go.AddComponent<Upgrader>();
                    Dash dash = Skill<Dash>(go, 6, 3f, "dash");
                    SetField(dash, "_eventName", "dash");
                    SetField(dash, "_distance", 2f);
                    SetField(dash, "_speed", 10f);
                }
                if (team == 0 && id == 4)
                {
                    // the support dragon's goodbye (UIGamePlayTest.TutorialDragonGoAway), cast by the code alone
                    SetField(Skill<MultiTaskSkill>(go, 7, 0f, null, Leave()), "_autoCast", true);
                }
                go.AddComponent<PathFinder>();
                go.AddComponent<ClosestTargetQuery>();
                Finish(go);
                SetField(go.AddComponent<ActorEngageBattleState>(), "_nextState", new ClassTypeReference((Type)null));
                go.AddComponent<ActorCastSkillState>();
                go.AddComponent<ActorLootState>();
                SetField(go.AddComponent<ActorWinState>(), "_animation", "win");
                go.AddComponent<ActorDeathState>();
                return go;
            });
        }

        /// <summary>Dead City's tower: a heroes' actor that stands still, with health, that the monsters attack.</summary>
        private static GameObject Tower()
        {
            GameObject go = Body("Tower", 300, 0, 2000f);
            go.tag = Constants.TAG_TOWER;
            go.AddComponent<DefaultMovementEngine>();
            MachineBrain brain = ScriptableObject.CreateInstance<MachineBrain>();
            SetField(brain, "_coreTransitions", new[] { Transition<AIDead>(typeof(ActorDeathState)) });
            SetField(go.GetComponent<Actor>(), "_brain", brain);
            Finish(go);
            SetField(go.AddComponent<ActorDeathState>(), "_animation", "die");
            return go;
        }

        /// <summary>
        /// What every actor holds: the placeholder skeleton with the animations the tasks play, the line-of-sight
        /// trigger, the attributes (the tables set them in battle), a damage dealer on "attack", and the actor with
        /// its status engine, damage calculator, animation engine and brain.
        /// </summary>
        private static GameObject Body(string name, int id, int team, float hp)
        {
            GameObject go = new GameObject(name);
            go.layer = team == 0 ? HeroLayer : MonsterLayer;
            go.tag = team == 0 ? "Hero" : "Enemy";
            GameObject graphic = new GameObject("Graphic");
            SkeletonAnimation skeleton = graphic.AddComponent<SkeletonAnimation>();
            foreach (string animation in new[] { "idle", "run", "attack", "skill1", "skill3", "dash", "win", "die" })
            {
                skeleton.skeletonDataAsset.GetSkeletonData(false).FindAnimation(animation);
            }
            graphic.AddComponent<EquipmentController>();
            graphic.transform.SetParent(go.transform);
            if (team == 0) graphic.transform.localRotation = Quaternion.Euler(0, 180, 0); // heroes face right, toward the waves
            CircleCollider2D los = new GameObject("LOS").AddComponent<CircleCollider2D>();
            los.transform.SetParent(go.transform);
            los.isTrigger = true;
            los.radius = 10f;
            los.gameObject.AddComponent<Rigidbody2D>().isKinematic = true; // its own body, so sight contacts miss the hero's CollectAllItems (the engine's layer matrix)
            AttributeGroup attributes = go.AddComponent<AttributeGroup>();
            SetField(attributes, "_attributes", new[] { "hp", "attack", "armor", "antimagic", "evasion", "crit", "crit mul",
                "dmg receive mul", "backstab mul", "speed", "attack speed", "cd mod", "time cd", "add_speed", "scale_speed", "scale_atk" }
                .Select(n => new AttributeData(n, n == "hp" ? hp : n == "crit mul" ? 2f : Array.IndexOf(Unarmed, n) >= 0 ? 0f : 1f)).ToArray());
            go.AddComponent<SyncAnimationSpeedAttribute>();
            DamageDealer dealer = Dealer(go);
            dealer.BaseDamageAttribute = attributes;
            Actor actor = go.AddComponent<Actor>();
            actor.TeamId = team;
            actor.EnemyLayerMask = 1 << (team == 0 ? MonsterLayer : HeroLayer);
            SetField(actor, "_id", id);
            SetField(actor, "_rigidBody", go.AddComponent<Rigidbody2D>());
            SetField(actor, "_collider", go.AddComponent<CircleCollider2D>());
            SetField(actor, "_losTrigger", los);
            SetField(actor, "_attribute", attributes);
            SetField(actor, "_statusEngine", go.AddComponent<StatusEngine>());
            SetField(actor, "_damageCalculator", go.AddComponent<DamageCalculator>());
            SetField(actor, "_animationEngine", go.AddComponent<AnimationEngine>());
            SetField(actor, "_brain", Brain);
            return go;
        }

        /// <summary>What an actor has none of until the tables say otherwise.</summary>
        private static readonly string[] Unarmed = { "armor", "antimagic", "evasion", "crit", "add_speed" };

        /// <summary>The movement bound, health from "hp", pooling and the idle state, the first and default one.</summary>
        private static void Finish(GameObject go)
        {
            foreach (BaseMovementEngine engine in go.GetComponents<BaseMovementEngine>())
            {
                engine.MovementBound = new TelraNor.Util.Bound2D();
            }
            go.AddComponent<Health>();
            go.AddComponent<ActorAttributeUpdater>();
            go.AddComponent<ActorPooling>();
            go.AddComponent<ActorIdleState>();
        }

        /// <summary>
        /// The actors' brain: dead or won at any time; with AI on, looting at a wave's end, and otherwise, while an
        /// enemy is in sight and no skill runs or waits, engaging; from there casting the skill the skill engine
        /// picks. A player's hero casts what the player presses (PlayerInput puts it in the cast state).
        /// </summary>
        private static readonly MachineBrain Brain = MakeBrain();

        private static MachineBrain MakeBrain()
        {
            MachineBrain brain = ScriptableObject.CreateInstance<MachineBrain>();
            SetField(brain, "_coreTransitions", new[] { Transition<AIDead>(typeof(ActorDeathState)), Transition<AIWin>(typeof(ActorWinState)) });
            BrainDecisionGroup free = ScriptableObject.CreateInstance<BrainDecisionGroup>();
            Type op = typeof(BrainDecisionGroup).GetNestedType("DecisionOperator", BindingFlags.NonPublic);
            Array ops = Array.CreateInstance(op, 4);
            BrainDecision[] decisions = { ScriptableObject.CreateInstance<AIEnemyFound>(), ScriptableObject.CreateInstance<AIHasExecutingSkill>(),
                ScriptableObject.CreateInstance<AIHasWaitingSkills>(), ScriptableObject.CreateInstance<AILootItem>() };
            for (int i = 0; i < decisions.Length; i++)
            {
                object item = Activator.CreateInstance(op);
                SetField(item, "_decision", decisions[i]);
                SetField(item, "_operator", i == 0 ? BooleanOperator.NONE : BooleanOperator.AND);
                SetField(item, "_not", i > 0);
                ops.SetValue(item, i);
            }
            SetField(free, "_decisionOperators", ops);
            BrainTransition engage = Transition<AIEnemyFound>(typeof(ActorEngageBattleState));
            SetField(engage, "_decision", free);
            SetField(brain, "_globalTransitions", new[] { Transition<AILootItem>(typeof(ActorLootState)), engage });
            MachineNeuron engaged = new MachineNeuron();
            SetField(engaged, "_state", new ClassTypeReference(typeof(ActorEngageBattleState)));
            SetField(engaged, "_transitions", new[] { Transition<AISkillBrain>(typeof(ActorCastSkillState)) });
            SetField(brain, "_localTransitions", new[] { engaged });
            return brain;
        }

        private static BrainTransition Transition<T>(Type trueState) where T : BrainDecision
        {
            BrainTransition transition = new BrainTransition();
            SetField(transition, "_decision", ScriptableObject.CreateInstance<T>());
            SetField(transition, "_trueState", new ClassTypeReference(trueState));
            SetField(transition, "_falseState", new ClassTypeReference((Type)null));
            return transition;
        }

        private static DamageDealer Dealer(GameObject go)
        {
            DamageSource source = new DamageSource();
            SetField(source, "_damage", new Attribute());
            DamageDealer dealer = go.AddComponent<DamageDealer>();
            SetField(dealer, "_source", source);
            SetField(dealer, "_damageEffects", new List<BaseDamageEffect>());
            return dealer;
        }

        /// <summary>A skill of the actor with its cooldown; the tasks it runs, in order, are on its children.</summary>
        private static T Skill<T>(GameObject go, int id, float cooldown, string animation = null, params Task[] tasks) where T : BaseSkill
        {
            T skill = new GameObject("Skill" + id).AddComponent<T>();
            SetField(skill, "_id", id);
            SetField(skill, "_favour", id == -1 ? 20f : 10f);
            SetField(skill, "_cooldown", new Attribute { BaseValue = cooldown });
            SetField(skill, "_castingAnimation", animation);
            foreach (string unityEvent in new[] { "_onCasting", "_onExit", "_onInterrupt" })
            {
                SetField(skill, unityEvent, new UnityEngine.Events.UnityEvent());
            }
            skill.transform.SetParent(go.transform);
            foreach (Task task in tasks)
            {
                task.transform.SetParent(skill.transform);
            }
            return skill;
        }

        private static void Skill(GameObject go, int id, float cooldown, List<Task> runs, params Task[] tasks)
        {
            Skill<MultiTaskSkill>(go, id, cooldown, null, tasks);
            runs.AddRange(tasks.OfType<RunningToTargetTask>());
        }

        private static T Task<T>(string name) where T : Task
        {
            return new GameObject(name).AddComponent<T>();
        }

        /// <summary>Runs to the current target until it is within range.</summary>
        private static Task Run(float range)
        {
            RunningToTargetTask run = Task<RunningToTargetTask>("Run");
            SetField(run, "_movingAnimation", "run");
            SetField(run, "_range", range);
            SetField(run, "_completeIfInRange", true);
            ModifierData speed = new ModifierData();
            SetField(speed, "_attributeName", (Keyword)"speed");
            SetField(speed, "_mod", new AttributeModifier(0f, AttributeModType.Flat));
            SetField(run, "_speedMod", speed);
            return run;
        }

        private static Task MeleeAttack(DamageDealer dealer)
        {
            MeleeTask melee = Task<MeleeTask>("Melee");
            SetField(melee, "_animations", new[] { "attack" });
            SetField(melee, "_eventName", "attack");
            SetField(melee, "_hitRadius", 0.6f);
            SetField(melee, "_hitRange", 1.5f);
            SetField(melee, "_damageDealer", dealer);
            return melee;
        }

        private static Task RangeAttack(DamageDealer dealer, GameObject bullet)
        {
            RangeTask range = Task<RangeTask>("Range");
            SetField(range, "_animation", "attack");
            SetField(range, "_eventName", "attack");
            SetField(range, "_firePoint", range.transform);
            SetField(range, "_bulletPrefab", bullet);
            SetField(range, "_damageDealer", dealer);
            SetField(range, "_onSpawnBullet", new UnityEngine.Events.UnityEvent());
            SetField(range, "_aimTrans", null); // no aim marker: one bullet at the target (a placeholder's 0 children fire none)
            return range;
        }

        /// <summary>The dragon's leaving move: a charge along its facing, which the task ends at the arena's edge.</summary>
        private static Task Leave()
        {
            ChargeCurrentDirectionTask charge = Task<ChargeCurrentDirectionTask>("Leave");
            SetField(charge, "_speed", 8f);
            SetField(charge, "_distance", 15f);
            return charge;
        }

        /// <summary>The ranged attack's bullet: it follows its target and hits the first enemy it touches.</summary>
        private static GameObject Bullet()
        {
            if (_bullet != null)
            {
                return _bullet;
            }
            return _bullet = Engine.RegisterPrefab(null, () =>
            {
                GameObject go = new GameObject("Bullet");
                go.AddComponent<CircleCollider2D>().isTrigger = true;
                go.GetComponent<CircleCollider2D>().radius = 0.2f;
                go.AddComponent<Rigidbody2D>().isKinematic = true;
                Dealer(go);
                Bullet2D bullet = go.AddComponent<Bullet2D>();
                bullet.MaxDistance = 12f;
                MoveFollowTarget follow = go.AddComponent<MoveFollowTarget>();
                SetField(follow, "_speed", 8f);
                SetField(follow, "_onReachTarget", new UnityEngine.Events.UnityEvent());
                SetField(follow, "_onLostTarget", new UnityEngine.Events.UnityEvent());
                return go;
            });
        }

        private static GameObject _bullet;

        private static Task Area(DamageDealer dealer, string animation, float radius)
        {
            AreaDamageTask area = Task<AreaDamageTask>("Area");
            SetField(area, "_animationName", animation);
            SetField(area, "_eventName", animation);
            SetField(area, "_radius", radius);
            SetField(area, "_damageDealer", dealer);
            return area;
        }

        private static Task Heal(GameObject status)
        {
            BuffTask buff = Task<BuffTask>("Heal");
            SetField(buff, "_selfBuff", true);
            SetField(buff, "_statuses", new[] { status });
            return buff;
        }

        /// <summary>A heal over three seconds: the heal skill's status and, standing in for each rune's own, the runes'.</summary>
        private static GameObject HealStatus()
        {
            if (_healStatus == null)
            {
                _healStatus = Engine.RegisterPrefab(null, () =>
                {
                    Healing healing = new GameObject("Healing").AddComponent<Healing>();
                    healing.HealthPercentage = 0.1f;
                    SetField(healing, "_duration", 3f);
                    return healing.gameObject;
                });
            }
            return _healStatus;
        }

        private static GameObject _healStatus;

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

        /// <summary>The prefab's per-hero skill upgrader; a placeholder hero has no skill values to upgrade.</summary>
        private class Upgrader : BaseLevelUpgrader
        {
            public override void OnSetUpgrade(int skillId, int level)
            {
            }
        }
    }
}
