/*
 * Tests that drive the battle framework through the host engine. Hero() resets the shared Engine
 * state and builds the world, so every test that starts with it begins fresh; Enemy() only adds to
 * the current world and so must come after it. Each test wires components directly, often by
 * setting private fields with Scenes.SetField. It then advances game time with Commands.Wait or
 * single Engine.Tick calls and asserts on health, statuses, states and Messenger broadcasts.
 * Listeners added to Messenger are removed inside the test, so they cannot count events in later
 * tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EpPathFinding.cs;
using Framework.AI;
using Framework.Attributes;
using Framework.Character;
using Framework.Damage;
using Framework.PathFinding;
using Framework.Skill;
using Framework.Status;
using Framework.Talent;
using Framework.Tasks;
using Framework.UAI;
using Host;
using TelraNor.AI;
using TelraNor.Attributes;
using TelraNor.Bullet2D;
using TelraNor.EventSystem;
using TelraNor.StateMachine;
using TypeReferences;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class FrameworkTests
    {
        /// <summary>
        /// Must be the first call of a test: it clears the engine, then spawns a team 0 actor with
        /// 100 hp at (1,1,0).
        /// </summary>
        private static Actor Hero(float attack = 10f)
        {
            Engine.Reset();
            Actors.World();
            return Actors.Spawn(Actors.Prefab("Hero", 0, 100f, attack), new Vector3(1f, 1f, 0f));
        }

        /// <summary>
        /// Spawns a team 1 actor at (3,1,0), two units right of the hero, without resetting. The
        /// 0.3 s wait runs frames before the caller's asserts, so the first test can already expect
        /// both actors to target each other.
        /// </summary>
        private static Actor Enemy(float hp = 100f)
        {
            Actor enemy = Actors.Spawn(Actors.Prefab("Enemy", 1, hp), new Vector3(3f, 1f, 0f));
            Commands.Wait(0.3f);
            return enemy;
        }

        [Fact]
        public void ActorsOfOppositeTeamsFightUntilOneDies()
        {
            // With attack 60 against 300 hp the enemy survives several hits, which gives it time
            // to strike back.
            Actor hero = Hero(60f);
            Actor enemy = Enemy(300f);
            GameObject stun = Actors.Status<Stun>("Stun", 1f);
            List<Actor> killed = new List<Actor>();
            // Records the killer argument; the final assert expects exactly one entry, the hero,
            // so a single kill broadcast is required.
            Action<Actor, Actor, int> onKill = (target, by, skill) => killed.Add(by);
            Messenger.AddListener("killby", onKill);
            int hitsBack = 0;
            // Counts only damage dealt by the enemy to the hero, to prove the enemy fought back.
            Action<Actor, Actor, float, int> onDamage = (by, target, damage, skill) => hitsBack += by == enemy && target == hero ? 1 : 0;
            Messenger.AddListener(EventKey.DEAL_DAMAGE, onDamage);

            Assert.Same(enemy, hero.TargetFinder.CurrentTargetEnemy);
            Assert.Same(hero, enemy.TargetFinder.CurrentTargetEnemy);
            enemy.StatusEngine.AddStatus(hero.gameObject, hero.gameObject.GetInstanceID(), stun);
            Assert.True(enemy.MovementEngine.BlockMovement);

            // 1.1 s is past the stun's 1 s duration, so the status must have expired and movement
            // unblocked.
            Commands.Wait(1.1f);
            Assert.False(enemy.StatusEngine.HasStatus<Stun>());
            Assert.False(enemy.MovementEngine.BlockMovement);

            // The 300-frame cap stops the loop from running forever if the enemy never dies.
            for (int i = 0; i < 300 && !enemy.Die; i++)
            {
                Engine.Tick(Commands.FrameTime);
            }
            // Extra time after the death, before checking that the enemy object was deactivated.
            Commands.Wait(1.1f);
            Messenger.RemoveListener("killby", onKill);
            Messenger.RemoveListener(EventKey.DEAL_DAMAGE, onDamage);
            Assert.Equal(new[] { hero }, killed);
            Assert.True(hitsBack > 0);
            Assert.False(enemy.gameObject.activeSelf);
        }

        [Fact]
        public void PhysicalDamageFollowsArmorCritAndEvasion()
        {
            Actor hero = Hero(100f);
            Actor enemy = Enemy(1000f);
            DamageDealer sword = hero.GetComponent<DamageDealer>();
            enemy.Attribute.SetBaseValue("armor", 50f);

            sword.DealDamage(hero, enemy, -1);
            // Armor scales damage by 100/(100+armor): 100 × 100/150 ≈ 66.667, so health drops to
            // about 933.333, compared to 3 decimals.
            Assert.Equal(1000f - 100f * 100f / 150f, enemy.Health.CurrentHealth, 3);

            hero.Attribute.SetBaseValue("crit", 1f);
            sword.DealDamage(hero, enemy, -1);
            // With crit 1 this hit deals double, 133.333, so the total taken is 3 × 66.667 = 200
            // and health is 800.
            Assert.Equal(1000f - 3 * 100f * 100f / 150f, enemy.Health.CurrentHealth, 3);

            enemy.Attribute.SetBaseValue("evasion", 1f);
            float before = enemy.Health.CurrentHealth;
            // Evasion 1 makes DealDamage return false and leaves health untouched.
            Assert.False(sword.DealDamage(hero, enemy, -1));
            Assert.Equal(before, enemy.Health.CurrentHealth);
        }

        [Fact]
        public void MagicDamageIgnoresArmorFallsWithAntiMagicAndImmunityBlocksIt()
        {
            Actor hero = Hero(30f);
            Actor enemy = Enemy();
            DamageDealer wand = hero.GetComponent<DamageDealer>();
            wand.DamageSource.Type = DamageType.MAGIC;
            enemy.Attribute.SetBaseValue("armor", 50f);
            enemy.Attribute.SetBaseValue("evasion", 1f);

            Assert.True(wand.DealDamage(hero, enemy, -1));
            // Magic damage skips both armor 50 and evasion 1: 100 − 30 = 70.
            Assert.Equal(70f, enemy.Health.CurrentHealth);

            enemy.Attribute.SetBaseValue("antimagic", 0.5f);
            Assert.True(wand.DealDamage(hero, enemy, -1));
            // Antimagic 0.5 halves the hit: 30 × 0.5 = 15, so 70 − 15 = 55.
            Assert.Equal(55f, enemy.Health.CurrentHealth);

            enemy.DamageCalculator.SetImmuneDamageType(DamageType.MAGIC, true);
            // Unlike evasion, immunity still returns true but deals nothing.
            Assert.True(wand.DealDamage(hero, enemy, -1));
            Assert.Equal(55f, enemy.Health.CurrentHealth);
        }

        [Fact]
        public void TasksThatTakeHoldOfATargetEndWithoutAnAnimationAndReachTheirRadius()
        {
            Actor hero = Hero();
            Actor enemy = Enemy();
            // The task sits on a child object of the hero rather than on the hero itself.
            PullTask pull = Under<PullTask>(hero);
            // Radius 5 and a 180° angle cover the enemy two units away.
            Scenes.SetField(pull, "_radius", 5f);
            Scenes.SetField(pull, "_angleMax", 180f);
            Scenes.SetField(pull, "_pullPoint", hero.transform);

            pull.Begin();
            // While pulled, the enemy's skills are locked; End must release them.
            Assert.True(enemy.SkillEngine.IsLocked);
            // Run and Tick alternate once per frame, capped at 300 frames.
            for (int i = 0; i < 300 && !pull.IsCompleted; i++)
            {
                pull.Run();
                Engine.Tick(Commands.FrameTime);
            }
            Assert.True(pull.IsCompleted);
            pull.End();
            Assert.False(enemy.SkillEngine.IsLocked);

            CaptureTargetTask capture = Under<CaptureTargetTask>(hero);
            GameObject block = new GameObject("Block");
            Scenes.SetField(block.AddComponent<CaptureTarget>(), "_status", null);
            Scenes.SetField(capture, "_blockObjectPrefab", block);
            Scenes.SetField(capture, "_checkingRadius", 3f);
            // 2.5 units is inside the capture radius of 3.
            enemy.MovementEngine.Teleport(hero.CachedTransform.position + new Vector3(2.5f, 0f, 0f));

            capture.Begin();
            // Begin alone moves the captured enemy onto the hero's front position.
            Assert.Equal(hero.FrontPosition, enemy.CachedTransform.position);
        }

        [Fact]
        public void AnAICasterTurnsToItsTargetBeforeItsImmediateShot()
        {
            Engine.Reset();
            Actors.World();
            Actor archer = Actors.Spawn(Scenes.ActorPrefab("Archer", 1, 0, true), new Vector3(1f, 1f, 0f));
            // The enemy is placed two units to the archer's right.
            Enemy().MovementEngine.Teleport(archer.CachedTransform.position + new Vector3(2f, 0f, 0f));
            RangeTask shot = archer.GetComponentInChildren<RangeTask>();
            Transform firePoint = new GameObject("FirePoint").transform;
            firePoint.SetParent(archer.MovementEngine.GraphicTransform);
            firePoint.localPosition = new Vector3(-0.5f, 0f, 0f);
            Scenes.SetField(shot, "_firePoint", firePoint);
            // With no animation the shot is expected to fire inside Begin.
            Scenes.SetField(shot, "_animation", null);
            // The archer is made to face left, away from its target.
            archer.MovementEngine.LookAt(new Vector3(-10f, 1f, 0f));

            shot.Begin();

            // The fire point is at local x −0.5, so a bullet to the right of the archer shows the
            // archer turned toward the enemy before firing.
            Assert.True(UnityEngine.Object.FindObjectsOfType<Bullet2D>().Last().transform.position.x > archer.CachedTransform.position.x);
        }

        [Fact]
        public void AutoCastWithoutAnEngineSpendsItsUsesOnPaidCastsOnly()
        {
            Actor hero = Hero();
            // The skill lives on an object of its own, outside any actor.
            GameObject lone = new GameObject("Lone");
            BaseSkill skill = lone.AddComponent<BaseSkill>();
            foreach (string unityEvent in new[] { "_onCasting", "_onExit", "_onInterrupt" })
            {
                Scenes.SetField(skill, unityEvent, new UnityEngine.Events.UnityEvent());
            }
            BloodMagicCost cost = lone.AddComponent<BloodMagicCost>();
            Scenes.SetField(cost, "_health", hero.Health);
            // A 1000 health cost is more than the hero's 100, so the cast cannot be paid.
            cost.HealthFlatCost = 1000f;
            Scenes.SetField(skill, "_skillCost", cost);
            // Only one use is allowed.
            Scenes.SetField(lone.AddComponent<AutoCast>(), "_numberOfUse", 1);

            Commands.Wait(0.2f);
            Assert.False(skill.IsExecuting);
            cost.HealthFlatCost = 10f;
            Commands.Wait(0.1f);
            // After the cost drops to 10 the single use is still available, so the unpaid attempts
            // did not consume it.
            Assert.True(skill.IsExecuting);
        }

        private static T Under<T>(Actor actor) where T : Component
        {
            GameObject holder = new GameObject(typeof(T).Name);
            holder.transform.SetParent(actor.transform);
            return holder.AddComponent<T>();
        }

        [Fact]
        public void HealthAtZeroBroadcastsOnceAndTakesNoMoreDamage()
        {
            Actor hero = Hero();
            Commands.Wait(0.1f);
            int id = hero.gameObject.GetInstanceID();
            int zeros = 0;
            // Counts zero-health broadcasts for this hero's id only.
            Action<int> onZero = i => zeros += i == id ? 1 : 0;
            Messenger.AddListener("hzero", onZero);

            // A −150 change takes health from 100 to the 0 floor. The following −10 must neither
            // lower it further nor broadcast hzero again.
            Messenger.Broadcast("hchange", id, -150f);
            Messenger.Broadcast("hchange", id, -10f);
            Messenger.RemoveListener("hzero", onZero);

            Assert.Equal(0f, hero.Health.CurrentHealth);
            Assert.Equal(1, zeros);
        }

        [Fact]
        public void StatusEngineStacksPerSourceAndHonoursItsLocks()
        {
            Actor hero = Hero();
            Actor enemy = Enemy();
            StatusEngine engine = enemy.StatusEngine;
            GameObject stun = Actors.Status<Stun>("Stun", 4f, maxStack: 2);
            GameObject rage = Actors.Status<Rage>("Rage", 4f);

            // maxStack is 2 per source id: the third add from source 1 returns null.
            Assert.NotNull(engine.AddStatus(hero.gameObject, 1, stun));
            Assert.NotNull(engine.AddStatus(hero.gameObject, 1, stun));
            Assert.Null(engine.AddStatus(hero.gameObject, 1, stun));
            // The extra true argument still adds past the limit.
            Assert.NotNull(engine.AddStatus(hero.gameObject, 1, stun, true));
            // Source id 2 starts its own stack.
            Assert.NotNull(engine.AddStatus(hero.gameObject, 2, stun));

            engine.ClearAllStatus();
            engine.NegativeStatusDurationMul = 0.5f;
            // The multiplier halves the negative stun, 4 → 2, but leaves rage at 4, so only stun
            // counts as negative here.
            Assert.Equal(2f, engine.AddStatus(hero.gameObject, 1, stun).Duration);
            Assert.Equal(4f, engine.AddStatus(hero.gameObject, 1, rage).Duration);

            engine.IgnoreNegativeStatus = true;
            // Negative statuses are now refused. After IsLocked is set, rage is refused as well.
            Assert.Null(engine.AddStatus(hero.gameObject, 3, stun));
            engine.IsLocked = true;
            Assert.Null(engine.AddStatus(hero.gameObject, 3, rage));
        }

        [Fact]
        public void TalentManagerAppliesATalentToItsActors()
        {
            Actor hero = Hero(10f);
            ModifierData mod = new ModifierData();
            // A flat +5 on attack takes the hero's 10 to the 15 asserted below.
            Scenes.SetField(mod, "_attributeName", (TelraNor.Inspector.Keyword)"attack");
            Scenes.SetField(mod, "_mod", new AttributeModifier(5f, AttributeModType.Flat));
            GameObject prefab = Engine.RegisterPrefab("Talent", () =>
            {
                AttributeTalent talent = new GameObject("Talent").AddComponent<AttributeTalent>();
                Scenes.SetField(talent, "_modifierData", new[] { mod });
                return talent.gameObject;
            });
            TalentData data = ScriptableObject.CreateInstance<TalentData>();
            Scenes.SetField(data, "_talentPrefab", prefab);
            // TalentGroup is a private nested type, so the one-element group array is built by
            // reflection.
            Type groupType = typeof(TalentManager).GetNestedType("TalentGroup", System.Reflection.BindingFlags.NonPublic);
            object group = Activator.CreateInstance(groupType);
            groupType.GetField("Talents").SetValue(group, new[] { data });
            Array groups = Array.CreateInstance(groupType, 1);
            groups.SetValue(group, 0);

            GameObject go = new GameObject("TalentManager");
            // AddComponent on an inactive object defers its Awake and OnEnable until
            // SetActive(true), so the fields set below are in place when the manager starts.
            go.SetActive(false);
            TalentManager manager = go.AddComponent<TalentManager>();
            Scenes.SetField(manager, "_folderPaths", new string[0]);
            Scenes.SetField(manager, "_talents", new List<BaseTalent>());
            Scenes.SetField(manager, "_talentGroups", groups);
            go.SetActive(true);

            TalentManager.Instance.AddActor(hero);
            // Group 0, talent 0: the only entry built above.
            TalentManager.Instance.AddTalent(0, 0);

            Assert.Equal(15f, hero.Attribute.GetAttributeValue("attack"));
        }

        [Fact]
        public void GridManagerAnswersAPathRequestOnTheNextFrame()
        {
            Engine.Reset();
            Actors.World();
            List<GridPos> path = null;

            // Both requests use id 7 and both are accepted. The asserts after the tick require
            // path to end up holding the first route, from (0,0) to (5,3).
            Assert.True(GridManager.Instance.RequestPath(7, AgentLayer.GROUND, new GridPos(0, 0), new GridPos(5, 3), p => path = p));
            Assert.True(GridManager.Instance.RequestPath(7, AgentLayer.GROUND, new GridPos(0, 0), new GridPos(9, 9), p => path = null));
            // No callback runs until a frame passes.
            Assert.Null(path);
            Engine.Tick(Commands.FrameTime);

            Assert.Equal(new GridPos(0, 0), path[0]);
            Assert.Equal(new GridPos(5, 3), path[path.Count - 1]);
        }

        [Fact]
        public void UtilityAIRunsTheBestScoredAction()
        {
            Actor hero = Hero();
            Idle idle = ScriptableObject.CreateInstance<Idle>();
            // Idle is scored by two FoundEnemy scorers and the move by HealthScore. The brain
            // lists the move first, which wins a tie.
            Scenes.SetField(idle, "_scorers", new UtilityAI.ContextualScorer[] { ScriptableObject.CreateInstance<FoundEnemy>(), ScriptableObject.CreateInstance<FoundEnemy>() });
            MoveToSafePosition move = ScriptableObject.CreateInstance<MoveToSafePosition>();
            Scenes.SetField(move, "_scorers", new UtilityAI.ContextualScorer[] { ScriptableObject.CreateInstance<HealthScore>() });
            UtilityAI.Brain brain = ScriptableObject.CreateInstance<UtilityAI.Brain>();
            Scenes.SetField(brain, "_options", new UtilityAI.Action[] { move, idle });
            // The actor is deactivated while its own brain is cleared and the utility AI component
            // is added with the new brain.
            hero.gameObject.SetActive(false);
            Scenes.SetField(hero, "_brain", null);
            Scenes.SetField(hero.gameObject.AddComponent<ActorUAI>(), "_brain", brain);
            hero.gameObject.SetActive(true);
            Commands.Wait(0.1f);
            hero.ChangeToEmptyState();

            Commands.Wait(0.1f);
            // With no enemy present, neither option takes the hero out of the empty state.
            Assert.True(hero.IsInEmptyState());

            Enemy();
            // Once an enemy exists, idle outscores the move and puts the hero in the idle state.
            Assert.True(hero.IsCurrentState<ActorIdleState>());
        }

        [Fact]
        public void MachineBrainSwitchesStatesOnItsDecisions()
        {
            Actor hero = Hero();
            // The core transition to death on AIDead is always checked; the neuron below applies
            // only in the idle state.
            MachineBrain brain = Actors.Brain(Actors.Transition<AIDead>(typeof(ActorDeathState)));
            MachineNeuron neuron = new MachineNeuron();
            Scenes.SetField(neuron, "_state", new ClassTypeReference(typeof(ActorIdleState)));
            Scenes.SetField(neuron, "_transitions", new[] { Actors.Transition<AIEnemyFound>(typeof(EmptyState)) });
            Scenes.SetField(brain, "_localTransitions", new[] { neuron });
            Scenes.SetField(hero, "_brain", brain);
            Commands.Wait(0.1f);
            Assert.True(hero.IsCurrentState<ActorIdleState>());

            Enemy();
            // Finding an enemy takes the idle neuron's true branch, to EmptyState.
            Assert.True(hero.IsInEmptyState());

            // The lock holds the hero in EmptyState even at zero health. One tick after unlocking,
            // the death transition applies.
            hero.LockStateTransitions = true;
            hero.Health.CurrentHealth = 0f;
            Commands.Wait(0.1f);
            Assert.True(hero.IsInEmptyState());
            hero.LockStateTransitions = false;
            Engine.Tick(Commands.FrameTime);
            Assert.True(hero.IsCurrentState<ActorDeathState>());
        }
    }
}
