using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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

        /// <summary>
        /// The tutorial battle as a player plays it: the hint, the joystick, the hand over the attack button, attacks to
        /// either side with the skill when its hand shows, until the skill's ghosts are gone; then the boss's talk, the
        /// scripted loss and the talk after it. The player stops attacking once no enemy is left, as an attack still
        /// queued when the heroes walk on keeps its swing and the walk from ever finishing.
        /// </summary>
        private static void TutorialFight()
        {
            Harness.Run("wait 3", "call TutorialText.OnclickOk", "joystick 1 0 0.5", "wait 1", "call TutorialController.OnclickHandTutorial");
            string[] cycle = { "joystick -1 0 0.2", "hold _btnAttack 0.5", "wait 1", "press _allBtnSkill0", "joystick 1 0 0.2", "hold _btnAttack 0.5", "wait 1" };
            for (int i = 0; i < 300 && !(GameManager.TutorialNoSave == 10 && GameManager.AllEnemies.Count == 0); i++)
            {
                Harness.Run(cycle[i % cycle.Length]);
            }
        }

        private static readonly string[] TutorialTalks = Repeat(40, "wait 3", "call TutorialTalking.OnclickOk").ToArray();

        private static IEnumerable<string> Repeat(int times, params string[] lines)
        {
            return Enumerable.Repeat(lines, times).SelectMany(l => l);
        }

        [Fact]
        public void TutorialBattlePlaysToMainAndASecondRunGoesStraightToMain()
        {
            string path = Harness.Start();

            TutorialFight();
            Assert.Equal(10, GameManager.TutorialNoSave); // the skill's hand was followed
            Harness.Run(TutorialTalks);

            Assert.Equal("Main", SceneManager.GetActiveScene().name);
            Assert.Equal(1, (int)GameManager.Tutorial);
            Assert.Equal(0, GameManager.levelHero[1]);
            Engine.Quit();

            Harness.Start(path);
            Commands.Wait(3f);

            Assert.Equal("Main", SceneManager.GetActiveScene().name);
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
