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
        /// <summary>A player past the tutorial, with the first hero, goes from Main to the map and starts easy stage 1.</summary>
        private static UIGamePlayTest StartStage()
        {
            Harness.Start();
            Run("wait 3");
            GameManager.Tutorial = 10;
            GameManager.key_stageEasy = 0;
            GameManager.heroesBattle = new[] { 0, -1, -1 };
            Run("scene Main", "wait 2", "call MainController.OnclickStart", "wait 3", "call SelectMapController.OnclickMap 0", "wait 1",
                "call StageController.OnclickMySelf", "call WindowStageController.OnclickStart", "call WindowStageController.OnclickStart");
            for (int i = 0; i < 30 && GameManager.AllEnemies.Count == 0; i++)
            {
                Run("wait 1");
            }
            for (int i = 0; i < 5; i++)
            {
                Run("wait 1", "call NewMonster.OnclickClose"); // the first sight of each monster pauses the battle
            }
            return Object.FindObjectOfType<UIGamePlayTest>();
        }

        [Fact]
        public void MissionPanelTicksTheMissionsKeptAndTheStageIsNotClearedWhenTimeRunsOut()
        {
            StartStage();
            GameObject[] ticks = Object.FindObjectOfType<UIMissionChallenge>().tickComplete;
            Run("call UIGamePlayTest.OnclickShowMission", "wait 1");
            Assert.Equal(new[] { false, true, true }, System.Array.ConvertAll(ticks, tick => tick.activeSelf));

            Run("call UIGamePlayTest.OnclickShowMission", "wait 300");
            Assert.Equal(new[] { 0, 1, 1 }, Object.FindObjectOfType<SystemLoseController>().isCompleteMission);
        }

        [Fact]
        public void PauseDialogReplaysTheStageWhileTheTeamHasEnergyAndLeavesForMain()
        {
            StartStage();
            HeroInfo hero = DataController.GetHeroByID(GameManager.heroesBattle[0]);
            int cost = DataController.GetStageInfoByIDStage(0).energy;
            float energy = hero.energy;
            while (energy >= cost)
            {
                Run("call UIGamePlayTest.OnclickPause");
                Assert.Equal(0f, Time.timeScale);
                Run("call SystemSettingController.OnclickReplay", "wait 3");
                energy -= cost;
                Assert.Equal(energy, hero.energy);
                Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
            }

            Run("call UIGamePlayTest.OnclickPause", "call SystemSettingController.OnclickReplay");
            Assert.Equal(18, Object.FindObjectOfType<NotificeController>().typeNotifice);
            Assert.Equal(energy, hero.energy);
            Run("call SystemSettingController.OnclickHome", "wait 3");
            Assert.Equal("Main", SceneManager.GetActiveScene().name);
        }
    }
}
