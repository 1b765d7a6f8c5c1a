using System;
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
    }
}
