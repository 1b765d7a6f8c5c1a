/*
 * Each test starts a fresh program through Begin, sets the saved player state it needs and drives
 * Main and the arena scenes with Harness.Run command lines. Game time then moves on through
 * Engine.Tick, either directly or through Play. GameManager and DataController are static, so
 * every test sets the values it reads itself, and a value a test changes for its own run is put
 * back in a finally block. The key test restarts on the data folder that Begin returns, so it can
 * check what was saved across process runs.
 */
using System;
using System.Linq;
using Framework.Character;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>Dead City and Chaos Gate entered from Main's lobbies: unseen monsters, the elite, difficulty and keys.</summary>
    public class ArenaTests
    {
        /// <summary>
        /// The command line that opens Dead City from Main; every Dead City entry runs it just
        /// before DeadCityController.OnclickStart.
        /// </summary>
        private const string DeadCity = "call MainController.BtnBack 5";

        /// <summary>A second-run player (tutorial done, no support dragon, heroes 0 and 1, today's three keys) on Main.</summary>
        private static string Begin()
        {
            // A fresh temporary data folder is made and returned, so the key test can quit and
            // start again on the same saved data.
            string path = Harness.Start();
            // The state below is set only after the start-up wait and before scene Main loads, so
            // Main and the arenas entered from it read these values.
            Harness.Run("wait 3");
            GameManager.Tutorial = 10;
            GameManager._saveSupportStartGame = 2;
            GameManager.key_stageEasy = 0;
            GameManager.key_EasyHardHelll = 0;
            GameManager.isAuto = false;
            GameManager.heroesBattle = new[] { 0, 1, -1 };
            // Exactly three keys: the key test enters three times and expects the fourth entry to
            // be refused.
            GameManager.key_dailyDungeon = 3;
            DataController.GetHeroByID(0).lvlSk = new int[6]; // the tutorial battle takes its skill away
            Harness.Run("scene Main");
            return path;
        }

        /// <summary>Plays on for the given seconds of game time, closing each new-monster panel as it opens.</summary>
        private static void Play(float seconds)
        {
            // The loop counts game time, so it only moves on while Time.timeScale is above zero;
            // the new-monster panel stops time, and closing it is what lets the loop reach its
            // end.
            for (float t = 0f; t < seconds; t += Time.timeScale * Commands.FrameTime)
            {
                if (Object.FindObjectOfType<NewMonster>() != null)
                {
                    Harness.Run("call NewMonster.OnclickClose");
                }
                Engine.Tick(Commands.FrameTime);
            }
        }

        private static float[] EnemyHp(Func<Actor, bool> which)
        {
            // MaxHealth is read rather than CurrentHealth, so damage taken during the fight does
            // not change the compared values.
            return GameManager.AllEnemies.Select(e => e.GetComponent<Actor>()).Where(which).Select(a => a.Health.MaxHealth).ToArray();
        }

        [Fact]
        public void UnseenMonstersShowTheirPanelInDeadCityAndChaosGate()
        {
            // Each pair is the command that opens the arena from Main and the command that starts
            // its fight.
            foreach (string[] entry in new[] { new[] { DeadCity, "call DeadCityController.OnclickStart" }, new[] { "call MainController.OnclickChaoGate", "call ChaoGateController.OnclickStart" } })
            {
                Begin();
                GameManager.isLogin = 2;
                // Emptying the seen-monster list makes every monster in the arena unseen, so the
                // panel has to open; the assertions then find the list filled again.
                DataController.ListNewMonster.Clear();
                Harness.Run(entry[0], entry[1], "wait 8");

                Assert.NotNull(Object.FindObjectOfType<NewMonster>());
                Assert.Equal(0f, Time.timeScale);
                Assert.NotEmpty(DataController.ListNewMonster);
                // The panel is closed before the next pair calls Begin, so time runs again.
                Harness.Run("call NewMonster.OnclickClose");
            }
        }

        [Fact]
        public void DeadCityEliteComesAtFortySecondsWithItsTableHp()
        {
            Begin();
            GameManager.isAuto = true;
            // The hero levels are kept here and put back in the finally block, even when an
            // assertion throws.
            int[] levels = GameManager.levelHero;
            GameManager.levelHero = new[] { 20, 20, 1, 0, 0, 0, 0, 0 }; // heroes that hold out until the elite comes
            try
            {
                Harness.Run(DeadCity, "call DeadCityController.OnclickStart", "wait 1");
                Play(70f);
                // After 70 s of game time there is still no enemy with Id 50; by 85 s there is
                // exactly one, at 800 max health.
                Assert.Empty(EnemyHp(a => a.Id == 50));

                Play(15f);
                Assert.Equal(new[] { 800f }, EnemyHp(a => a.Id == 50));
            }
            finally
            {
                GameManager.levelHero = levels;
            }
        }

        [Fact]
        public void DeadCityMonsterLevelsFollowItsOwnDifficulty()
        {
            foreach (int pick in new[] { 0, 1 })
            {
                Begin();
                // The same team level is used for both picks, so only the difficulty button
                // changes the monster health: pick 0 expects 200 or 220, pick 1 expects 400 or
                // 420.
                GameManager.levelTeam = 14;
                Harness.Run(DeadCity, "call DeadCityController.OnclickBtnNormalHardHell " + pick, "call DeadCityController.OnclickStart", "wait 1");
                Play(3f);

                // Id 50 is the elite, so it is left out of the health check.
                float[] hp = EnemyHp(a => a.Id < 50);
                Assert.NotEmpty(hp);
                Assert.All(hp, h => Assert.Contains(h, pick == 0 ? new[] { 200f, 220f } : new[] { 400f, 420f }));
                // The Dead City difficulty pick leaves the story difficulty value at the 0 that
                // Begin set.
                Assert.Equal(0, GameManager.key_EasyHardHelll);
            }
        }

        [Fact]
        public void EachEntrySpendsAKeyNoneLeftIsRefusedAndANewDayRefills()
        {
            string path = Begin();
            // Each of the three entries spends one key and reaches the DeadCity scene.
            for (int i = 0; i < 3; i++)
            {
                Harness.Run("scene Main", DeadCity, "call DeadCityController.OnclickStart", "wait 1");
                Assert.Equal("DeadCity", SceneManager.GetActiveScene().name);
            }
            Harness.Run("scene Main", DeadCity, "call DeadCityController.OnclickStart", "wait 1");
            Assert.Equal("Main", SceneManager.GetActiveScene().name);
            // The refused entry stays on Main and shows notice type 24.
            Assert.Equal(24, Object.FindObjectOfType<NotificeController>().typeNotifice);

            // Quitting and starting again on the same folder shows the spent keys were saved: the
            // count stays 0.
            Engine.Quit();
            Harness.Start(path);
            Assert.Equal(0, (int)GameManager.key_dailyDungeon);

            // With the saved day moved to yesterday, the next start counts as a new day and sets
            // the keys back to 3.
            GameManager._saveDay = DateTime.Now.AddDays(-1).DayOfYear;
            Engine.Quit();
            Harness.Start(path);
            Assert.Equal(3, (int)GameManager.key_dailyDungeon);
        }
    }
}
