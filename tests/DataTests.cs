/*
 * Each test starts a fresh program and reaches a screen or a battle through command lines. It then
 * checks what the data tables and language terms put there: the text of a skill in two languages,
 * and the monster roster and level of a map stage.
 */
using Framework.Character;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>The data tables and terms in Resources/ as the screens and battles read them.</summary>
    public class DataTests
    {
        /// <summary>
        /// The Archer's first skill on the hero screen: its info term is split into label and level values,
        /// and a language without the term shows the English one.
        /// </summary>
        [Fact]
        public void SkillTextOfAnotherHeroIsShownInEveryLanguage()
        {
            Harness.Start();
            // From Main this opens the hero screen, picks hero 1 and opens that hero's first
            // skill.
            Harness.Run("wait 3", "scene Main", "call MainController.BtnBack 0", "wait 1", "call SystemHeroController.OnclickHero 1",
                "call SystemHeroController.OnclickSkillHero 0");
            InfoSkillHeroController info = Object.FindObjectOfType<InfoSkillHeroController>();
            Assert.Equal("Power Shot Level 1", info.NameSkill.text);
            // The info term gives the label, then the values for each level joined by " / ", the
            // current level in black.
            Assert.StartsWith("DAMAGE: <color=black>110</color> / <color=#939393>130</color> / ", info.textInfoSkill.text);

            // Language 1 is picked and the same skill is opened again, so the panel is filled
            // under that language.
            Harness.Run("call MainController.OnclickSetting", "call SystemSettingController.OnclickLanguage",
                "call SystemLanguageController.OnclickPickLanguage 1", "call MainController.BtnBack 0", "wait 1",
                "call SystemHeroController.OnclickHero 1", "call SystemHeroController.OnclickSkillHero 0");
            info = Object.FindObjectOfType<InfoSkillHeroController>();
            // The panel was filled under language 1, so the assertions below check that text even
            // after language 0 is picked again.
            Harness.Run("call SystemLanguageController.OnclickPickLanguage 0");
            Assert.StartsWith("Power Shot Cấp 1", info.NameSkill.text);
            Assert.StartsWith("DAMAGE: <color=black>110</color>", info.textInfoSkill.text);
        }

        [Fact]
        public void MapOneStageSpawnsItsRosterAtItsLevel()
        {
            Harness.Start();
            Harness.Run("wait 3");
            GameManager.Tutorial = 10;
            // With 13 stages cleared, the stage started on map 1 spawns monsters at level 14.
            GameManager.key_stageEasy = 13;
            GameManager.indexPickStage = -1;
            Harness.Run("scene SelectMap", "wait 1", "call SelectMapController.OnclickMap 1", "wait 1",
                "call WindowStageController.OnclickStart", "call WindowStageController.OnclickStart", "wait 6");
            Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
            // Up to 10 s of frames are ticked until the two monsters of the first spawn are in.
            for (float t = 0f; t < 10f && GameManager.AllEnemies.Count < 2; t += Commands.FrameTime)
            {
                Engine.Tick(Commands.FrameTime);
            }

            Assert.Equal(14, Object.FindObjectOfType<SpawnEnemiesTest>().Monsterlevel);
            Assert.Equal(2, GameManager.AllEnemies.Count);
            // Each enemy in the spawn has Id 1 or 2.
            Assert.All(GameManager.AllEnemies, enemy => Assert.Contains(enemy.GetComponent<Actor>().Id, new[] { 1, 2 }));
        }
    }
}
