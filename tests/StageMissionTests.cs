/*
 * Starts a story stage from a forced save state, then plays it on auto or drives it through the
 * pause dialog, checking mission flags, stars and energy use. StartStage writes the GameManager
 * progress statics after the loading wait but before switching to Main. It then taps through the
 * map to the stage and waits for enemies to spawn. PlayUntil keeps closing monster cards until the
 * wanted result screen exists. isCompleteMission holds one flag per mission, with 1 for complete.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Game.Tests.Harness;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>A story stage's three missions, and the battle's pause dialog, from the program's start.</summary>
    public class StageMissionTests
    {
        /// <summary>
        /// A player past the tutorial, whose level-1 team has its energy and the support dragon, goes from Main to the map and
        /// starts an easy stage (from 1).
        /// </summary>
        private static void StartStage(int stage, params int[] team)
        {
            Harness.Start();
            Run("wait 3");
            GameManager.Tutorial = 10;
            // Stages are numbered from 1, so key_stageEasy is set one below the stage played.
            GameManager.key_stageEasy = stage - 1;
            GameManager.levelHero = new[] { 1, 1, 1, 0, 0, 0, 0, 0 };
            // 60 zeroed star slots, so any stars read afterwards come only from this run.
            GameManager.key_starEasy = new int[60];
            GameManager.heroesBattle = new[] { -1, -1, -1 };
            // Slots the team does not fill stay -1.
            team.CopyTo(GameManager.heroesBattle, 0);
            foreach (int hero in team)
            {
                DataController.GetHeroByID(hero).energy = 20;
            }
            DataController.GetHeroByID(0).lvlSk = new int[6]; // the tutorial battle takes its skill away
            GameManager.isAuto = false;
            GameManager._saveSupportStartGame = 0;
            GameManager.key_EasyHardHelll = KeyEasyHardHell.EASY;
            Run("scene Main", "wait 2", "call MainController.OnclickStart", "wait 3", "call SelectMapController.OnclickMap 0", "wait 1",
                "call StageController#" + stage + ".OnclickMySelf", "call WindowStageController.OnclickStart", "call WindowStageController.OnclickStart");
            // Waits up to 30 seconds for the first enemies to appear.
            for (int i = 0; i < 30 && GameManager.AllEnemies.Count == 0; i++)
            {
                Run("wait 1");
            }
            for (int i = 0; i < 5; i++)
            {
                Run("wait 1", "call NewMonster.OnclickClose"); // the first sight of each monster pauses the battle
            }
        }

        /// <summary>Plays on, closing each new monster's card, until the stage's win or lose screen opens.</summary>
        private static T PlayUntil<T>() where T : Object
        {
            // Up to 100 rounds of 3 seconds; returns null if the screen never opens.
            for (int i = 0; i < 100 && Find<T>() == null; i++)
            {
                Run("wait 3", "call NewMonster.OnclickClose");
            }
            return Find<T>();
        }

        [Fact]
        public void StageWonOnAutoWithNoHeroLostCompletesNeverDieAndCountsItsStar()
        {
            StartStage(1, 0);
            Run("call UIGamePlayTest.OnclickAutoMode");
            SystemWinController win = PlayUntil<SystemWinController>();

            Assert.Equal(1, win.isCompleteMission[0]);
            Assert.Equal(1, win.isCompleteMission[1]);
            // Stars are 2 plus the completed missions, so with the first two missions complete the
            // stage holds 4 or 5.
            Assert.Equal(2 + win.isCompleteMission.Sum(), GameManager.key_starEasy[0]);
        }

        [Fact]
        public void HeroThatFallsOnStage4FailsNeverDieAndTheStageIsNotCleared()
        {
            StartStage(4, 0);
            Run("call UIGamePlayTest.OnclickAutoMode");
            SystemLoseController lose = PlayUntil<SystemLoseController>();

            Assert.Equal(new[] { 0, 0 }, lose.isCompleteMission.Take(2));
            // A lost stage leaves its star slot at 0.
            Assert.Equal(0, GameManager.key_starEasy[3]);
        }

        [Fact]
        public void PauseDialogReplaysTheStageWhileTheTeamHasEnergyAndLeavesForMain()
        {
            StartStage(1, 0);
            HeroInfo hero = DataController.GetHeroByID(GameManager.heroesBattle[0]);
            int cost = DataController.GetStageInfoByIDStage(0).energy;
            float energy = hero.energy;
            // Replays are counted from the hero's own energy and stage 0's cost; for example, 20
            // energy at cost 6 allows three replays and leaves 2.
            while (energy >= cost)
            {
                Run("call UIGamePlayTest.OnclickPause");
                // The pause dialog stops game time.
                Assert.Equal(0f, Time.timeScale);
                Run("call SystemSettingController.OnclickReplay", "wait 3");
                energy -= cost;
                Assert.Equal(energy, hero.energy);
                Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
            }

            Run("call UIGamePlayTest.OnclickPause", "call SystemSettingController.OnclickReplay");
            // Once energy is below the cost, the replay is refused with notification type 18 and
            // energy stays unchanged.
            Assert.Equal(18, Object.FindObjectOfType<NotificeController>().typeNotifice);
            Assert.Equal(energy, hero.energy);
            Run("call SystemSettingController.OnclickHome", "wait 3");
            Assert.Equal("Main", SceneManager.GetActiveScene().name);
        }
    }
}
