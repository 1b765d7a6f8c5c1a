/*
 * Tests that drive the game through its test host: most reset the engine first, then advance time
 * with Wait or Tick and assert on scene, actor, task, event, attribute and pool state. The
 * attribute test needs no engine, and the first test starts the full harness and steers it through
 * text commands.
 */
using System.IO;
using Framework.Character;
using Framework.Tasks;
using Host;
using TelraNor.Attributes;
using TelraNor.Bullet2D;
using TelraNor.EventSystem;
using TelraNor.TaskManagement;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Attribute = TelraNor.Attributes.Attribute;

namespace Game.Tests
{
    public class TelraNorTests
    {
        [Fact]
        public void StartFromMainClosesTheWallsThenLoadsSelectMap()
        {
            Harness.Start();
            Commands.Wait(3f);
            Commands host = new Commands(TextWriter.Null);
            host.Execute("scene Main");
            host.Execute("call MainController.OnclickStart");
            GameObject[] walls = Object.FindObjectOfType<LoadingFlashController>().Wall;
            // Right after the click the first wall is mid-slide, not yet at the 0 it reaches
            // later.
            Assert.InRange(walls[0].transform.localPosition.x, 1f, 1999f);

            Commands.Wait(0.42f);
            // At 0.42 s both walls sit at x 0 while Main is still active, so the scene load
            // follows the close; 0.1 s later SelectMap is active.
            Assert.Equal(new[] { 0f, 0f }, new[] { walls[0].transform.localPosition.x, walls[1].transform.localPosition.x });
            Assert.Equal("Main", SceneManager.GetActiveScene().name);

            Commands.Wait(0.1f);
            Assert.Equal("SelectMap", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void BrainTransitionsWaitWhileLockedAndExplicitChangesApply()
        {
            Engine.Reset();
            Actors.World();
            Actor actor = Actors.Spawn(Actors.Prefab("Hero", 0), Vector3.zero);
            Engine.Tick(Commands.FrameTime);
            Assert.True(actor.IsCurrentState<ActorIdleState>());

            // While locked, zero health must not pull the actor out of its default state.
            actor.LockStateTransitions = true;
            actor.Health.CurrentHealth = 0f;
            Commands.Wait(0.1f);
            Assert.True(actor.IsCurrentDefaultState());

            // An explicit change still applies under the lock.
            actor.ChangeToEmptyState();
            Assert.True(actor.IsInEmptyState());
            actor.LockStateTransitions = false;
            // Health is still 0, so one tick after unlocking is enough to reach the death state.
            Engine.Tick(Commands.FrameTime);
            Assert.True(actor.IsCurrentState<ActorDeathState>());
        }

        [Fact]
        public void TaskRunnerRunsInOrderSkipsIgnoredAndCompletes()
        {
            Engine.Reset();
            GameObject first = new GameObject("First");
            GameObject second = new GameObject("Second");
            second.SetActive(false);
            TaskRunner runner = new GameObject("Runner").AddComponent<TaskRunner>();
            // Steps become children of the runner in this order, which is the order the test
            // expects them to run.
            Step<SetActiveGameObject>(runner, "_gameObject", first, "_active", false);
            Step<WaitForSecondsTask>(runner, "_duration", 0.2f);
            Step<SetActiveGameObject>(runner, "_gameObject", second, "_active", true);
            // Ignored, so this step never runs and second stays active at the end.
            Step<SetActiveGameObject>(runner, "_gameObject", second, "_active", false).Ignore = true;
            int completed = 0;
            runner.OnComplete += () => completed++;

            // The first step runs at once; the 0.2 s wait then holds back step three.
            runner.RunTask();
            Assert.False(first.activeSelf);
            Assert.False(second.activeSelf);
            Commands.Wait(0.1f);
            Assert.False(second.activeSelf);

            // Total 0.3 s passes the 0.2 s wait, so second turns on and OnComplete fires exactly
            // once.
            Commands.Wait(0.2f);
            Assert.True(second.activeSelf);
            Assert.Equal(1, completed);
            Assert.False(runner.IsRunning);
        }

        /// <summary>
        /// Builds one task as a runner child; fields holds name/value pairs, so an odd count throws
        /// at fields[i + 1] and a non-string name fails the cast.
        /// </summary>
        private static T Step<T>(TaskRunner runner, params object[] fields) where T : Task
        {
            T task = new GameObject(typeof(T).Name).AddComponent<T>();
            task.transform.SetParent(runner.transform);
            for (int i = 0; i < fields.Length; i += 2)
            {
                Scenes.SetField(task, (string)fields[i], fields[i + 1]);
            }
            return task;
        }

        [Fact]
        public void MessengerReachesListenersOfWiderTypesUntilRemoved()
        {
            Engine.Reset();
            LifeTimeActor totem = new GameObject("Totem").AddComponent<LifeTimeActor>();
            int calls = 0;
            System.Action<int, Actor> onEnd = (id, actor) =>
            {
                Assert.Equal(7, id);
                Assert.Same(totem, actor);
                calls++;
            };
            // Registered with Actor while the broadcast passes a LifeTimeActor, so delivery
            // matches on the wider parameter type.
            Messenger.AddListener<int, Actor>(EventKey.END_LIFE_TIME, onEnd);

            Messenger.Broadcast(EventKey.END_LIFE_TIME, 7, totem);
            // After removal the second broadcast reaches no one, leaving calls at 1.
            Messenger.RemoveListener<int, Actor>(EventKey.END_LIFE_TIME, onEnd);
            Messenger.Broadcast(EventKey.END_LIFE_TIME, 7, totem);

            Assert.Equal(1, calls);
        }

        [Fact]
        public void AttributeAddsFlatThenPercentWithinItsConstraints()
        {
            Attribute attack = new Attribute { BaseValue = 100f };
            AttributeModifier rage = new AttributeModifier(0.5f, AttributeModType.PercentAdd, this);
            attack.AddModifier(rage);
            attack.AddModifier(new AttributeModifier(20f, AttributeModType.Flat, this));
            // Flat applies before percent whatever the add order: (100 + 20) × 1.5 = 180.
            Assert.Equal(180f, attack.Value);

            rage.Value = -2f;
            // Now 120 × (1 − 2) = −120, raised to the minimum of 1.
            attack.SetConstraintMin(1f);
            Assert.Equal(1f, attack.Value);

            attack.SetConstraintMax(110f);
            // Removes the rage and +20 modifiers, since both name this as their source.
            Assert.True(attack.RemoveAllModifiersFromSource(this));
            attack.AddModifier(new AttributeModifier(30f, AttributeModType.Flat));
            // 100 + 30 = 130, capped by the maximum at 110.
            Assert.Equal(110f, attack.Value);
        }

        [Fact]
        public void PooledBulletFliesToItsRangeThenReturnsForReuse()
        {
            Engine.Reset();
            GameObject prefab = Engine.RegisterPrefab("Bullet", () =>
            {
                GameObject go = new GameObject("Bullet");
                go.AddComponent<Bullet2D>().MaxDistance = 1f;
                Scenes.SetField(go.AddComponent<MoveStraightForward>(), "_speed", 10f);
                go.AddComponent<Bullet2DPooling>();
                return go;
            });

            Bullet2D bullet = PoolFactory.Spawn<Bullet2D>(prefab, new Vector3(5f, 0f, 0f), Quaternion.identity);
            bullet.StartBullet();
            Engine.Tick(Commands.FrameTime);
            // One tick moves the bullet forward along x from its spawn point.
            Assert.True(bullet.transform.position.x > 5f);

            Commands.Wait(0.2f);
            // By now it has passed its range and the pooling component has deactivated it; the
            // next Spawn hands back the same instance with its mover still disabled.
            Assert.False(bullet.gameObject.activeSelf);
            Assert.Same(bullet, PoolFactory.Spawn<Bullet2D>(prefab, Vector3.zero, Quaternion.identity));
            Assert.False(bullet.GetComponent<MoveStraightForward>().enabled);
        }
    }
}
