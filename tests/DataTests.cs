using System;
using Framework.Character;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>The data tables and terms in Resources/ as the screens and battles read them.</summary>
    public class DataTests
    {
        private static void Run(params string[] lines)
        {
            Commands commands = new Commands(System.IO.TextWriter.Null);
            foreach (string line in lines)
            {
                commands.Execute(line);
            }
        }

        [Fact]
        public void MapOneStageSpawnsItsRosterAtItsLevel()
        {
            Harness.Start();
            Run("wait 3");
            GameManager.Tutorial = 10;
            GameManager.key_stageEasy = 13;
            GameManager.indexPickStage = -1;
            Run("scene SelectMap", "wait 1", "call SelectMapController.OnclickMap 1", "wait 1",
                "call WindowStageController.OnclickStart", "call WindowStageController.OnclickStart", "wait 6");
            Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
            for (float t = 0f; t < 10f && GameManager.AllEnemies.Count < 2; t += Commands.FrameTime)
            {
                Engine.Tick(Commands.FrameTime);
            }

            Assert.Equal(14, Object.FindObjectOfType<SpawnEnemiesTest>().Monsterlevel);
            Assert.Equal(2, GameManager.AllEnemies.Count);
            Assert.All(GameManager.AllEnemies, enemy => Assert.Contains(enemy.GetComponent<Actor>().Id, new[] { 1, 2 }));
        }
    }
}
