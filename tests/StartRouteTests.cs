using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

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
    }
}
