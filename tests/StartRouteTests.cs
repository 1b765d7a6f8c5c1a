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
        /// scripted loss and the talk after it.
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

        /// <summary>
        /// The tutorial after the battle, each hand tapped with the button under it (its own click first, as the
        /// inspector's On Click runs before the listener the hand adds): Start's hand, the map's hand and the stage
        /// window's Start, stage 0 won, the win screen's hand home; the inventory (the dropped item pressed, upgrade, upgrade with
        /// coins, equip, back), the heroes (level up, skill, skill upgrade, back); Start to the map, its hand, the
        /// cup, the energy hints and Start again: stage 1 with the dragon, won; the win screen's hand, Start's hand, the map
        /// and stage 2, won; the talent tree's hands (a talent, its upgrade, back), which end the main tutorial; the knight
        /// levelled with the stones and stage 0 again, opened by the support dragon's goodbye, won; the summon's hands
        /// (the free pull, its special stone) to the end.
        /// </summary>
        [Fact]
        public void TutorialAfterTheBattleStepsThroughMapInventoryHeroesCupTalentsAndSummonToItsEnd()
        {
            Harness.Start();
            TutorialFight();
            Harness.Run(TutorialTalks);
            const string hand = "call TutorialController.OnclickHandTutorial", ok = "call TutorialText.OnclickOk";

            Harness.Run("wait 3", hand, "call MainController.OnclickStart", "wait 5", "press mapButton0", "wait 2", ok, "wait 1", "press btnStart", "wait 5");
            WinOnAuto();
            Assert.Equal(2, (int)GameManager.Tutorial);
            Harness.Run(hand, "wait 3", hand, "wait 2", ok, ok, "press bagItem", "wait 1", ok, ok,
                "call SystemInventoryController.OnclickBtnUpgrade", hand, "wait 1", "call SystemInventoryController.OnclickUpgrade 0", hand, "wait 3",
                "call SystemInventoryController.OnclickEquip", hand, "wait 1", "call SystemShopInventory.OnclickBack", hand, "wait 2");
            Assert.Equal(3, (int)GameManager.Tutorial);
            Harness.Run(hand, "wait 2", ok, ok, "call SystemHeroController.OnclickUpgradeLevelHero", hand, "wait 1",
                "call SystemHeroController.OnclickSkillHero 0", hand, "wait 1", "call SystemHeroController.OnclickUpgradeSkillHero", hand, "wait 1",
                "call SystemHeroController.OnclickBack", hand, "wait 1");
            Assert.Equal(4, (int)GameManager.Tutorial);
            Harness.Run(hand, "wait 5", ok, ok, "wait 1", "press mapButton0", "wait 2", ok, ok, "wait 1",
                "call WindowStageController.OnclickReceiveBonusStage", hand, "wait 1", "call CollectCup.OnclickOpenCard 0", "wait 1",
                "call CollectCup.OnclickOpenCard 1", "wait 2", "call CollectCup.OnclickOk");
            Assert.Equal(5, (int)GameManager.Tutorial);
            Harness.Run(Repeat(7, "wait 1", ok).ToArray());
            Harness.Run("wait 1", "press btnStart", "wait 5");
            WinOnAuto();

            Assert.Equal(6, (int)GameManager.Tutorial);
            Harness.Run(hand, "call SystemWinController.BtnHomeComback", "wait 5", hand, "call MainController.OnclickStart", "wait 5", ok, ok,
                "press mapButton0", "wait 2", ok, ok, "wait 1", "press btnStart", "wait 5");
            WinOnAuto();
            Assert.Equal(7, (int)GameManager.Tutorial);
            int points = GameManager.totalPointTeam;
            Harness.Run("call SystemWinController.BtnHomeComback", "wait 5", hand, "wait 1", "call SystemSkillTreeController.OnclickTalent 0", hand,
                "call SystemSkillTreeController.OnclickUpgrade", hand, "call SystemSkillTreeController.OnclickBack", hand);

            Assert.Equal(3, (int)GameManager.key_stageEasy);
            Assert.Equal(points - 1, (int)GameManager.totalPointTeam);
            Assert.Equal(8, (int)GameManager.Tutorial);
            // From here the knight fights alone (the dragon says goodbye in the next battle) and stage 3 is too strong
            // for it: the player spends the stones on its level and plays the first stage again.
            Harness.Run("call MainController.BtnBack 0");
            Harness.Run(Repeat(11, "call SystemHeroController.OnclickUpgradeLevelHero", "wait 2").ToArray());
            Harness.Run("call SystemHeroController.OnclickBack", "wait 1", "call MainController.OnclickStart", "wait 5", "press mapButton0", "wait 2",
                "call StageController#1.OnclickMySelf", "press btnStart", "wait 1", "press btnStart", "wait 5");
            WinOnAuto();
            Assert.Equal(20, (int)GameManager.Tutorial);
            Assert.Equal(2, (int)GameManager._saveSupportStartGame);
            Harness.Run("call SystemWinController.BtnHomeComback", "wait 5", hand, "wait 2", ok, ok, "press btnOneTime", "wait 10",
                "call StoneSpecial.OnclickMySefl", hand);

            Assert.Equal(23, (int)GameManager.Tutorial);
        }

        /// <summary>The stage on auto (kept from the last battle), each new monster's card and talk closed, until the win screen shows.</summary>
        private static void WinOnAuto()
        {
            if (!GameManager.isAuto)
            {
                Harness.Run("call UIGamePlayTest.OnclickAutoMode");
            }
            for (int i = 0; i < 40 && Harness.Find<SystemWinController>() == null; i++)
            {
                Harness.Run("wait 5", "call NewMonster.OnclickClose", "call TutorialTalking.OnclickOk");
            }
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
