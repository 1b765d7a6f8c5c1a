using System;
using System.IO;
using CodeStage.AntiCheat.Detectors;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>The start goes on by itself: Login's routing, the tutorial, the time-cheat check and the rate prompt.</summary>
    public class StartRouteTests
    {
        [Fact]
        public void NewPlayerGoesFromLoginToTheTutorialBattle()
        {
            Harness.Start();
            Assert.Equal("LoadingFirst", SceneManager.GetActiveScene().name);

            Commands.Wait(3f);

            Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
            Assert.Equal(-1, Object.FindObjectOfType<UIGamePlayTest>().crrStage);
            Assert.NotNull(Object.FindObjectOfType<TutorialText>());
        }

        [Fact]
        public void ClockSetBackBehindTheLatestTimeSeenIsACheatAndTheRightClockIsNot()
        {
            string path = Harness.Start();
            Commands.Wait(3f);
            Engine.Quit();
            try
            {
                TimeCheatingDetector.Clock = () => DateTime.UtcNow.AddDays(-2);
                Harness.Start(path);
                Commands.Wait(1f);
                Assert.True(DetectedCheatController.isCheatTime);
                Engine.Quit();
            }
            finally
            {
                TimeCheatingDetector.Clock = () => DateTime.UtcNow;
            }

            Harness.Start(path);
            Commands.Wait(1f);

            Assert.False(DetectedCheatController.isCheatTime);
        }

        [Fact]
        public void RatePromptShowsAtItsUseCountAndItsRateAnswerSetsIsRate()
        {
            GameManager.isRate = 0;
            Commands commands = new Commands(TextWriter.Null);
            string path = null;
            for (int run = 1; run <= 10; run++)
            {
                path = Harness.Start(path);
                Commands.Wait(3f); // each run's battle is one use of the plug-in
                commands.Execute("call UniRate.AnswerRate");
                Assert.Equal(run < 10 ? 0 : 1, (int)GameManager.isRate);
                Engine.Quit();
            }
        }
    }
}
