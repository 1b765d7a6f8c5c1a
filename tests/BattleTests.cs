/*
 * Battle starts a fresh program, writes a second-run player into GameManager and DataController,
 * then runs an optional setup and loads a battle scene, so a setup can override any default before
 * the scene reads it. Each test then moves time through WaitFor, which ticks until a condition
 * holds, or through Commands.Wait and Harness.Run. It ends by checking the scene objects, the
 * GameManager statics or the values saved in ObscuredPrefs. Controlled builds on Battle for the
 * tests where the player steers one hero. Gold collects the coin drops for the kill test.
 */
using System;
using Framework.Character;
using Framework.Damage;
using TelraNor.EventSystem;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>The battle scenes from the host: story stage, Dead City, Chaos Gate, and the rules they rest on.</summary>
    public class BattleTests
    {
        /// <summary>A second-run player (tutorial done, monsters seen, no support dragon, three heroes) loads a battle scene.</summary>
        internal static T Battle<T>(string scene, Action setup = null) where T : MonoBehaviour
        {
            // A fresh data folder, so values saved by earlier tests are not read.
            Harness.Start();
            Commands.Wait(3f);
            GameManager.stage = 0;
            GameManager.Tutorial = 10;
            GameManager._saveSupportStartGame = 2;
            GameManager.key_stageEasy = 0;
            GameManager.isAuto = false;
            GameManager.levelHero = new[] { 1, 1, 1, 0, 0, 0, 0, 0 };
            GameManager.expHero = new int[8];
            GameManager.key_starEasy = new int[60];
            GameManager.heroesBattle = new[] { 0, 1, 2 };
            DataController.GetHeroByID(0).lvlSk = new int[6]; // the tutorial battle takes its skill away
            // Monsters 0 and 1 are marked as seen, so no new-monster panel opens and stops time
            // during the battle.
            DataController.ListNewMonster.AddRange(new[] { 0, 1 });
            // The setup runs after the defaults and before the scene loads, so what it sets wins
            // and is in place when the scene starts.
            setup?.Invoke();
            SceneManager.LoadScene(scene);
            // Two frames are ticked before T is looked up in the loaded scene.
            Engine.Tick(Commands.FrameTime);
            Engine.Tick(Commands.FrameTime);
            return Object.FindObjectOfType<T>();
        }

        private static void WaitFor(Func<bool> done, float seconds = 30f)
        {
            // The limit is counted in unscaled frame time, so a stopped game still ends the wait.
            // The final assertion fails the test if the limit passed before done became true.
            for (float t = 0f; t < seconds && !done(); t += Commands.FrameTime)
            {
                Engine.Tick(Commands.FrameTime);
            }
            Assert.True(done());
        }

        [Fact]
        public void StoryStageIsFoughtOnAutoThroughItsWavesToTheWinAndSavesTheNextStage()
        {
            UIGamePlayTest ui = Battle<UIGamePlayTest>("GamePlay");
            SpawnEnemiesTest spawn = ui._SpawnEnemy;
            Assert.Equal(3, GameManager.AllHeroes.Count);
            ui.OnclickAutoMode();

            // Both waves must pass before the win screen; the two limits allow 120 s for the
            // second wave and then 180 s for the win.
            WaitFor(() => spawn.TextWave.text == "Wave 2/2", 120f);
            WaitFor(() => Object.FindObjectOfType<SystemWinController>() != null, 180f);
            // A loss called after the win must not open the lose screen.
            ui.Lose(0f);
            Commands.Wait(1f);

            Assert.Null(Object.FindObjectOfType<SystemLoseController>());
            Assert.True(GameManager.key_starEasy[0] > 0);
            Assert.Equal(1, (int)GameManager.key_stageEasy);
            Assert.True(GameManager.expHero[0] > 0);
            Object.FindObjectOfType<SystemWinController>().BtnHomeComback();
            Commands.Wait(3f);
            Assert.Equal("Main", SceneManager.GetActiveScene().name);
            // Going home saves the next stage, so the value is in ObscuredPrefs and not only in
            // GameManager.
            Assert.Equal(1, CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("key_stageEasy"));
        }

        [Fact]
        public void TheKnightAndTheBowWinAStoryStageWithTheBowsBullets()
        {
            // Only heroes 0 and 1 are picked; the third slot is -1.
            UIGamePlayTest ui = Battle<UIGamePlayTest>("GamePlay", () => GameManager.heroesBattle = new[] { 0, 1, -1 });
            ui.OnclickAutoMode();
            WaitFor(() => Object.FindObjectOfType<SystemWinController>() != null, 180f);
            Commands.Wait(1f);

            Assert.Equal(1, (int)GameManager.key_stageEasy);
        }

        /// <summary>
        /// An attack pressed in the frame the heroes walk on (4 s after the wave's end) is still queued then: the walk
        /// drops it, or its swing and the walk would take each other's animation every frame and the next wave never come.
        /// </summary>
        [Fact]
        public void AnAttackPressedAsTheHeroesWalkOnIsDroppedAndTheNextWaveComes()
        {
            Battle<UIGamePlayTest>("GamePlay");
            WaitFor(() => GameManager.NextWave, 120f);
            // The loop stops when two scaled frames are left before the walk starts at Time.time +
            // 4 s, so the two-frame press ends as the walk begins.
            float walk = Time.time + 4f, frame = Commands.FrameTime * Time.timeScale;
            while (Time.time + frame + frame < walk)
            {
                Engine.Tick(Commands.FrameTime);
            }
            Harness.Run("hold _btnAttack 0.01"); // two frames down: the second queues the attack, the walk starts at its end

            // NextWave turning false shows that the walk finished and the next wave began.
            WaitFor(() => !GameManager.NextWave, 15f);
        }

        /// <summary>
        /// The support dragon fights beside the lone knight up to the tutorial's win at step 6; the next battle opens on
        /// its goodbye, whose OK sends it on its way before the waves come, and it is gone for good (saved).
        /// </summary>
        [Fact]
        public void TheSupportDragonSaysGoodbyeInTheBattleAfterTheStepSixWinAndLeaves()
        {
            UIGamePlayTest ui = Battle<UIGamePlayTest>("GamePlay", () =>
            {
                // The tutorial sits at step 6 and the support dragon is not yet used, so this
                // battle is fought beside the dragon with only the knight picked.
                GameManager.Tutorial = 6;
                GameManager._saveSupportStartGame = 0;
                GameManager.heroesBattle = new[] { 0, -1, -1 };
            });
            ui.OnclickAutoMode();
            WaitFor(() => Object.FindObjectOfType<SystemWinController>() != null, 180f);
            Commands.Wait(1f);
            // The next battle is loaded after the win; this is the battle that opens on the
            // dragon's goodbye.
            SceneManager.LoadScene("GamePlay");
            WaitFor(() => Object.FindObjectOfType<TutorialTalking>() != null);
            // The OK is pressed three seconds after the goodbye appears.
            Harness.Run("wait 3", "call TutorialTalking.OnclickOk");

            WaitFor(() => GameManager.AllEnemies.Count > 0);
            // Once the waves come, only one living actor is on team 0, the knight, so the dragon
            // has left.
            Assert.Single(Object.FindObjectsOfType<Actor>(), a => a.TeamId == 0 && !a.Die);
            Engine.Quit();
            // After quitting, the saved support value is 2, the value Battle gives a player with
            // no support dragon.
            Assert.Equal(2, CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("_saveSupportStartGame"));
        }

        [Fact]
        public void StoryStageIsLostWhenItsHeroesFallBeforeTheTimer()
        {
            UIGamePlayTest ui = Battle<UIGamePlayTest>("GamePlay", () => GameManager.heroesBattle = new[] { 0, -1, -1 });
            ui.OnclickAutoMode();
            WaitFor(() => Object.FindObjectOfType<SystemLoseController>() != null, 200f);

            // Every hero has fallen, no win screen appeared and the stage was not saved as
            // cleared.
            Assert.Empty(GameManager.AllHeroes);
            Assert.Null(Object.FindObjectOfType<SystemWinController>());
            Assert.Equal(0, (int)GameManager.key_stageEasy);
        }

        [Fact]
        public void DeadCityMonstersFightTheHeroesAndTheTowerUntilTheClearScreen()
        {
            DeadCityGamePlay city = Battle<DeadCityGamePlay>("DeadCity");
            city.OnclickAutoMode();
            IHealth tower = city.tower.GetComponent<Actor>().Health;
            WaitFor(() => Object.FindObjectOfType<SystemClearDeadCity>() != null, 140f);

            SystemClearDeadCity clear = Object.FindObjectOfType<SystemClearDeadCity>();
            // The tower took damage. It either still stands, or the clear screen reports a loss.
            Assert.True(tower.CurrentHealth < tower.MaxHealth);
            Assert.True(tower.CurrentHealth > 0f || !clear.isWin);
        }

        [Fact]
        public void ChaosGateRoundsTurnOverUntilEveryHeroIsDead()
        {
            // The Chaos Gate runs with stage set to -1, in place of the 0 that Battle sets.
            UIChaoGateController ui = Battle<UIChaoGateController>("ChaoGate", () => GameManager.stage = -1);
            int coins = GameManager.totalCoinChao;
            ui.OnclickAutoMode();
            WaitFor(() => ui._SpawnEnemy.countWave == 1 && GameManager.AllEnemies.Count > 0, 120f);
            // The first monster of round one stands between -6.5 and 6.5 on the x axis.
            Assert.InRange(GameManager.AllEnemies[0].transform.position.x, -6.5f, 6.5f);
            WaitFor(() => Object.FindObjectOfType<SystemClearChaoGate>() != null, 400f);

            SystemClearChaoGate clear = Object.FindObjectOfType<SystemClearChaoGate>();
            Assert.Same(ui, clear._UIGamePlay);
            Assert.True(clear.numberRound >= 1);
            Assert.True(clear.Time > 0);
            // The coins are checked one frame after the clear screen appears; they grow by one for
            // each round reached.
            Engine.Tick(Commands.FrameTime);
            Assert.Equal(coins + clear.numberRound, (int)GameManager.totalCoinChao);
        }

        [Fact]
        public void AutoPauseAndMissionButtonsDriveTheBattle()
        {
            UIGamePlayTest ui = Battle<UIGamePlayTest>("GamePlay");
            Commands.Wait(1f);
            Actor main = ui._PlayerMain.GetComponent<Actor>();

            ui.OnclickAutoMode();
            Assert.True(GameManager.isAuto);
            // Auto mode turns off the player's input and locks skill 6, the skill that the dash
            // test sees cooling down.
            Assert.False(main.PlayerInput.Active);
            Assert.True(main.SkillEngine.GetSkillById(6).IsLocked);

            // The mission panel stops time while it is open, and a second press starts time again.
            ui.OnclickShowMission();
            Assert.Equal(0f, Time.timeScale);
            Assert.True(ui._MissionGP.activeSelf);
            ui.OnclickShowMission();
            Assert.Equal(1f, Time.timeScale);

            ui.OnclickPause();
            Assert.Equal(0f, Time.timeScale);
            // Pause stops time and opens the settings, which are tied to this battle's UI.
            Assert.Same(ui, Object.FindObjectOfType<SystemSettingController>()._UIGamePlay);
        }

        /// <summary>A story stage under the player's control with one hero, once its first monsters are in.</summary>
        private static Actor Controlled(Action setup = null)
        {
            // Only the main hero fights. The setup given to Controlled runs inside Battle's setup,
            // so it too is applied before the scene loads.
            UIGamePlayTest ui = Battle<UIGamePlayTest>("GamePlay", () =>
            {
                GameManager.heroesBattle = new[] { 0, -1, -1 };
                setup?.Invoke();
            });
            // The first two monsters must be present, and half a second passes before control is
            // handed to the test.
            WaitFor(() => GameManager.AllEnemies.Count == 2);
            Commands.Wait(0.5f);
            return ui._PlayerMain.GetComponent<Actor>();
        }

        [Fact]
        public void JoystickMovesTheControlledHero()
        {
            Actor hero = Controlled();
            float x = hero.transform.position.x;
            // Pushing the joystick left for 0.4 s moves the hero more than 0.1 to the left. After
            // the push the hero is back in the idle state.
            Harness.Run("joystick -1 0 0.4");

            Assert.True(hero.transform.position.x < x - 0.1f);
            Assert.True(hero.IsCurrentState<ActorIdleState>());
        }

        [Fact]
        public void HoldingAttackHitsTheMonstersThatCome()
        {
            Actor hero = Controlled();
            int hits = 0;
            // Only damage dealt by this hero with skill -1 is counted, so skill casts and the
            // damage of other actors are left out.
            Action<Actor, Actor, float, int> onDamage = (by, target, damage, skill) => hits += by == hero && skill == -1 ? 1 : 0;
            Messenger.AddListener(EventKey.DEAL_DAMAGE, onDamage);
            // A short push toward the first monster turns the hero to face it before the attack is
            // held for 8 s.
            float side = GameManager.AllEnemies[0].transform.position.x > hero.transform.position.x ? 1f : -1f;
            Harness.Run("joystick " + side + " 0 0.1");
            Harness.Run("hold _btnAttack 8");
            // The listener is removed before the assertion, so it does not stay on Messenger after
            // this test.
            Messenger.RemoveListener(EventKey.DEAL_DAMAGE, onDamage);

            Assert.True(hits > 0);
        }

        [Fact]
        public void DashCarriesTheHeroForward()
        {
            Actor hero = Controlled();
            float x = hero.transform.position.x;
            Harness.Run("press _btnDash");
            Commands.Wait(1f);

            // The dash carries the hero more than one unit forward, and skill 6 is cooling down
            // afterwards.
            Assert.True(hero.transform.position.x > x + 1f);
            Assert.True(hero.SkillEngine.GetSkillById(6).IsCooldowning);
        }

        [Fact]
        public void ASkillButtonCastsTheSkillAndShowsItsCooldown()
        {
            // Skill 0 is set to level 1 before the scene loads, so its button can cast.
            Controlled(() => DataController.GetHeroByID(0).lvlSk[0] = 1);
            SetSkillGamePlay skills = Object.FindObjectOfType<SetSkillGamePlay>();
            Harness.Run("press _allBtnSkill0");
            Commands.Wait(2.2f);

            // At 2.2 s after the cast the cooldown overlay is shown and its text is entry 4 of
            // NumberString1Digit. Four seconds later the overlay is gone.
            Assert.True(skills.clipCoolDown[0].gameObject.activeSelf);
            Assert.Equal(Constants.NumberString1Digit[4], skills.TextTimeSkill[0].text);
            Commands.Wait(4f);
            Assert.False(skills.clipCoolDown[0].gameObject.activeSelf);
        }

        [Fact]
        public void BlackGhostSpawnsWithItsTableStats()
        {
            UIGamePlayTest ui = Battle<UIGamePlayTest>("GamePlay");
            WaitFor(() => GameManager.AllEnemies.Count == 2);
            // A third enemy is added to the first two, with health of at least 300.
            ui._SpawnEnemy.InstanceGhostBlack();

            Assert.Equal(3, GameManager.AllEnemies.Count);
            Assert.True(Object.FindObjectOfType<SetDataEnemiesGamePlay>().hp >= 300f);
        }

        [Fact]
        public void WinStarsCountTheCompletedMissionsAndKeepTheBest()
        {
            // Five stars are already saved for stage 0, and ShowUIWin is called with the stage's
            // enemies still standing.
            UIGamePlayTest ui = Battle<UIGamePlayTest>("GamePlay", () => GameManager.key_starEasy[0] = 5);
            Commands.Wait(1f);
            ui.ShowUIWin();
            Commands.Wait(0.1f);

            Assert.Equal(new[] { 0, 1, 1 }, Object.FindObjectOfType<SystemWinController>().isCompleteMission); // not cleared: its enemies stand
            // Two missions are complete, which is below the five saved stars, so the five are
            // kept; the next stage is still saved.
            Assert.Equal(5, GameManager.key_starEasy[0]);
            Assert.Equal(1, (int)GameManager.key_stageEasy);
        }

        [Fact]
        public void KillExpIsSharedAndLevelsTheHeroUp()
        {
            UIGamePlayTest ui = Battle<UIGamePlayTest>("GamePlay", () => GameManager.heroesBattle = new[] { 0, 1, -1 });
            // With two heroes, 15 exp for hero 0 is split as 10 to hero 0 and 5 to hero 1.
            ui.SetExpAllHeroes(0, 15);
            Assert.Equal(10, GameManager.expHero[0]);
            Assert.Equal(5, GameManager.expHero[1]);

            // Twice the exp needed for the first level raises the hero only to level 2 and leaves
            // its exp at 0.
            ui.SetExpAllHeroes(0, 2 * (int)GameManager.maxExpLevelHero[0]);
            Commands.Wait(0.5f);
            Assert.Equal(2, GameManager.levelHero[0]);
            Assert.Equal(0, GameManager.expHero[0]);
        }

        [Fact]
        public void GoldPickedUpOnceAddsItsValueWithTheGoldBonus()
        {
            // Talent 1 is set to level 1 before the scene loads; it is the bonus that turns the 25
            // gold below into 27.
            UIGamePlayTest ui = Battle<UIGamePlayTest>("GamePlay", () => GameManager.levelTalentSupportFake[1] = 1);
            WaitFor(() => GameManager.AllEnemies.Count == 2);
            Commands.Wait(0.5f);
            int coins = GameManager.totalCoin;
            // The drop is spawned on the main hero, so it is picked up within the 0.2 s wait.
            GameObject gold = PoolFactory.Spawn(Resources.Load<GameObject>("UIGP/GoldDrop"), ui._PlayerMain.transform.position, Quaternion.identity);
            gold.GetComponent<AllDrop>().number = 25;
            Commands.Wait(0.2f);

            // Both the total coins and the stage coins grow by 27, so the pickup was counted once.
            Assert.Equal(coins + 27, (int)GameManager.totalCoin);
            Assert.Equal(27, (int)GameManager.coinStage);
        }

        [Fact]
        public void RuneTouchedByAHeroGivesItsStatusToEveryLivingHero()
        {
            UIGamePlayTest ui = Battle<UIGamePlayTest>("GamePlay");
            WaitFor(() => GameManager.AllEnemies.Count == 2);
            IHealth[] team = GameManager.AllHeroes.ConvertAll(hero => hero.GetComponent<Actor>().Health).ToArray();
            foreach (IHealth health in team)
            {
                // Every hero is set to half health, so any healing from the rune shows in the
                // assertions.
                health.CurrentHealth = health.MaxHealth / 2f;
            }
            GameObject rune = PoolFactory.Spawn(Resources.Load<GameObject>("Rune/Rune3"), ui._PlayerMain.transform.position, Quaternion.identity);
            Commands.Wait(3f);

            // The comparison uses Unity's overloaded equality, which is true once the rune's
            // object has been destroyed.
            Assert.True(rune == null);
            foreach (IHealth health in team)
            {
                Assert.True(health.CurrentHealth > health.MaxHealth / 2f);
            }
        }

        [Fact]
        public void KillsDropGoldWorthTheMonsterLevelButMinionsDropNothing()
        {
            UIGamePlayTest ui = Battle<UIGamePlayTest>("GamePlay");
            WaitFor(() => GameManager.AllEnemies.Count == 2);
            Actor hero = GameManager.AllHeroes[0].GetComponent<Actor>();
            Actor enemy = GameManager.AllEnemies[0].GetComponent<Actor>();
            Actor minion = GameManager.AllEnemies[1].GetComponent<Actor>();
            // The second enemy is marked as a minion, and 300 of its deaths must drop no gold.
            minion.gameObject.AddComponent<Minion>();
            for (int i = 0; i < 300; i++)
            {
                Messenger.Broadcast(EventKey.KILLED_BY, minion, hero, -1);
            }
            Assert.Empty(Gold());

            // The kill of the first enemy is broadcast until gold appears, at most 300 times.
            for (int i = 0; i < 300 && Gold().Length == 0; i++)
            {
                Messenger.Broadcast(EventKey.KILLED_BY, enemy, hero, -1);
            }
            int level = ui._SpawnEnemy.Monsterlevel;
            Assert.NotEmpty(Gold());
            // A large drop is worth 30 times the monster level and a small drop 3 times the level,
            // with a floor of 1. At level 2 that gives 60 and 6.
            Assert.All(Gold(), d => Assert.Equal(d.CompareTag("GoldDrop") ? 30 * level : Math.Max(1, 3 * level), d.number));
        }

        private static AllDrop[] Gold()
        {
            // Only drops tagged GoldDrop or GoldSmallDrop are counted, so other drops such as
            // runes are left out.
            return Array.FindAll(Object.FindObjectsOfType<AllDrop>(), d => d.CompareTag("GoldDrop") || d.CompareTag("GoldSmallDrop"));
        }
    }
}
