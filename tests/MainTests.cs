/*
 * Drives the Main scene's menu screens through their controllers' public tap handlers and checks
 * the GameManager and DataController values each tap changes. Main starts a run with
 * Harness.Start, waits three seconds for the first scene to hand on, then loads Main. Open calls
 * MainController.BtnBack with a screen index and waits a second before finding the controller. In
 * these tests 0 opens the heroes screen, 3 the inventory, 6 summon and 8 the forge. The language
 * test also starts the built host as a second process on the same data folder and reads what it
 * prints.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>The Main scene's jobs, each through the screen MainController.BtnBack opens, as its buttons call it.</summary>
    public class MainTests
    {
        /// <summary>Starts on a fresh save (in English) and goes on to Main.</summary>
        private static MainController Main()
        {
            // The three-second wait lets the first scene hand on before Main is loaded. The single
            // tick after LoadScene lets the load take effect, so FindObjectOfType sees Main's
            // controller.
            Harness.Start();
            Commands.Wait(3f);
            SceneManager.LoadScene("Main");
            Engine.Tick(Commands.FrameTime);
            return Object.FindObjectOfType<MainController>();
        }

        /// <summary>Opens menu screen `screen` of Main.</summary>
        private static T Open<T>(int screen) where T : Component
        {
            // Every Open begins a new run through Main. The one second of frames lets the screen
            // appear before the lookup, which returns null if no active T exists.
            Main().BtnBack(screen);
            Commands.Wait(1f);
            return Object.FindObjectOfType<T>();
        }

        /// <summary>
        /// Each active Text must match the whole string exactly, so a label with extra words around
        /// the wanted text does not count.
        /// </summary>
        private static bool Shows(string text)
        {
            return Object.FindObjectsOfType<Text>().Any(t => t.text == text);
        }

        /// <summary>
        /// Reads a private instance int array of the summon controller by reflection. After a
        /// ten-pull, idStone and idHero hold one entry per card, and index 9 is the last card.
        /// </summary>
        private static int[] Pulled(SummonController summon, string field)
        {
            return (int[])typeof(SummonController).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(summon);
        }

        [Fact]
        public void SummonOneCostsGemsAndAddsToAHero()
        {
            // A single pull costs 150 gems. 149 is one short, so the pull is refused with no
            // charge and shows the notice; 150 leaves exactly 0.
            SummonController summon = Open<SummonController>(6);
            GameManager.totalGem = 149;
            summon.OnclickSummonHeroOne();
            Engine.Tick(Commands.FrameTime);
            Assert.Equal(149, (int)GameManager.totalGem);
            Assert.True(Shows("Not enough gems"));

            // A granted pull either adds souls or quality to an owned hero or makes a new hero
            // owned (level above 0). Either way this sum rises.
            int before = DataController.ListHeroInfo.Sum(h => h.soul + h.quality) + GameManager.levelHero.Count(l => l > 0);
            GameManager.totalGem = 150;
            summon.OnclickSummonHeroOne();
            Assert.Equal(0, (int)GameManager.totalGem);
            Assert.True(DataController.ListHeroInfo.Sum(h => h.soul + h.quality) + GameManager.levelHero.Count(l => l > 0) > before);
        }

        [Fact]
        public void AFreePullTappedTwiceDuringItsTimeCheckIsGrantedOnce()
        {
            MainController main = Main();
            // Putting the last free-pull time three days back makes the free pull due when the
            // summon screen opens.
            GameManager._saveTimeSummon = DateTime.Now.AddDays(-3).ToBinary().ToString();
            foreach (HeroInfo hero in DataController.ListHeroInfo)
            {
                hero.quality = 2;
                // Math.Max keeps any higher level and lifts an unowned hero from 0 to 1, so every
                // hero counts as owned.
                GameManager.levelHero[hero.id] = Math.Max(1, GameManager.levelHero[hero.id]);
            }
            main.BtnBack(6);
            Commands.Wait(2f);
            SummonController summon = Object.FindObjectOfType<SummonController>();
            int souls = DataController.ListHeroInfo.Sum(h => h.soul);

            // Two taps within one time check (the stand-in's lasts a frame). Owned heroes at the top
            // quality only gain souls: 1, 3 or 30 a pull.
            summon.OnclickSummonHeroOne();
            summon.OnclickSummonHeroOne();
            Commands.Wait(1f);
            // One grant adds 1, 3 or 30 souls. Two grants would add 2, 4, 6, 31, 33 or 60, none of
            // which is in the list, so the assert fails if the second tap also pulled.
            Assert.Contains(DataController.ListHeroInfo.Sum(h => h.soul) - souls, new[] { 1, 3, 30 });
        }

        [Fact]
        public void SummonFollowsTheOddsTableAndTenPullsEndInAGrantedGoldCard()
        {
            SummonController summon = Open<SummonController>(6);
            int pulls = 0, common = 0;
            // 300 ten-pulls give 2700 ordinary slots. Gems are set back to 1400 before each
            // ten-pull so the cost never runs out.
            for (int i = 0; i < 300; i++)
            {
                GameManager.totalGem = 1400;
                summon.OnclickSummonHeroTen();
                int[] stone = Pulled(summon, "idStone"), hero = Pulled(summon, "idHero");
                // Slot 9 is the guaranteed card: stone type 1 and a hero id from 3 to 5, which
                // ends up owned with quality at least 1.
                Assert.Equal(1, stone[9]);
                Assert.InRange(hero[9], 3, 5);
                Assert.True(DataController.GetHeroByID(hero[9]).quality >= 1 && GameManager.levelHero[hero[9]] > 0);
                for (int slot = 0; slot < 9; slot++, pulls++)
                {
                    // For slots 0 to 8, the stone type limits the hero id: type 0 allows 0 to 5,
                    // type 1 only 3 to 5, and any other type only 6.
                    Assert.Contains(hero[slot], stone[slot] == 0 ? new[] { 0, 1, 2, 3, 4, 5 } : stone[slot] == 1 ? new[] { 3, 4, 5 } : new[] { 6 });
                    common += stone[slot] == 0 ? 1 : 0;
                }
            }
            // Type-0 stones must make up 92% to 97% of the 2700 slots; for example, 2565 of 2700
            // is 0.95. The range leaves room for random spread.
            Assert.InRange(common / (float)pulls, 0.92f, 0.97f);
        }

        [Fact]
        public void StonesLevelAHeroUpToTheCap()
        {
            // Hero 0 starts at level 1 with no experience, and there are 100 stones.
            GameManager.levelHero[0] = 1;
            GameManager.expHero[0] = 0;
            GameManager.totalStone = 100;
            SystemHeroController hero = Open<SystemHeroController>(0);
            // One upgrade costs 10 stones (100 to 90) and raises both levelHero and pointLevel to
            // 2. The heroes screen then shows the new level.
            hero.OnclickUpgradeLevelHero();
            Commands.Wait(1f);
            Assert.Equal(90, (int)GameManager.totalStone);
            Assert.Equal(2, GameManager.levelHero[0]);
            Assert.Equal(2, DataController.GetHeroByID(0).pointLevel);
            Assert.True(Shows("Level 2"));

            // At level 35 the upgrade is refused: stones stay at 90 and the level stays at 35.
            GameManager.levelHero[0] = 35;
            hero.OnclickUpgradeLevelHero();
            Assert.Equal(90, (int)GameManager.totalStone);
            Assert.Equal(35, GameManager.levelHero[0]);
        }

        [Fact]
        public void SkillPointsBuySkillLevelsAndAResetReturnsThem()
        {
            // Hero 1 is owned at level 1, which gives one skill point. 150 gems is exactly the
            // reset price, since the reset leaves 0.
            GameManager.levelHero[1] = 1;
            GameManager.totalGem = 150;
            SystemHeroController hero = Open<SystemHeroController>(0);
            HeroInfo info = DataController.GetHeroByID(1); // hero 0 holds the tutorial's skill until the tutorial battle ends
            hero.OnclickHero(1);
            hero.OnclickSkillHero(0);
            hero.OnclickUpgradeSkillHero();
            // The second upgrade finds no point left, so skill 0 stays at level 1 and pointLevel
            // at 0.
            hero.OnclickUpgradeSkillHero();
            Assert.Equal(0, info.pointLevel);
            Assert.Equal(1, info.lvlSk[0]);

            // The reset takes effect only after the confirm tap. It charges 150 gems, zeroes every
            // skill level and returns the point.
            hero.OnclickResetSkill();
            hero.OnclickOKReset();
            Assert.Equal(0, (int)GameManager.totalGem);
            Assert.Equal(1, info.pointLevel);
            Assert.All(info.lvlSk, level => Assert.Equal(0, level));
        }

        [Fact]
        public void EnhanceSpendsCoinsAndEitherRaisesTheItemOrCountsTheFailure()
        {
            GameManager.totalCoin = 1000;
            // The bag holds only this unequipped item (isUse -1), so the single ItemEnhance found
            // on screen is this item.
            ItemController item = new ItemController { levelID = 1, isUse = -1, numberFailed = -100, ATK = 20 };
            DataController.ItemBags.Clear();
            DataController.ItemBags.Add(item);
            EnhanceController enhance = Open<EnhanceController>(8);
            Object.FindObjectOfType<ItemEnhance>().OnclickMySelf();
            // Each attempt costs 100 coins, and the doubled tap is charged once (1000 to 900).
            // With numberFailed at -100 the attempt fails, so levelItem stays 0 and the counter
            // rises by one.
            enhance.OnclickUpgrade(0);
            enhance.OnclickUpgrade(0); // a second tap during the first one's animation is not charged
            Commands.Wait(2f);
            Assert.Equal(900, (int)GameManager.totalCoin);
            Assert.Equal(0, item.levelItem);
            Assert.Equal(-99, item.numberFailed);

            // With numberFailed at 0 the next attempt succeeds: coins go from 900 to 800, the
            // level becomes 1 and ATK goes from 20 to 22.
            item.numberFailed = 0;
            Object.FindObjectOfType<ItemEnhance>().OnclickMySelf();
            enhance.OnclickUpgrade(0);
            Commands.Wait(2f);
            Assert.Equal(800, (int)GameManager.totalCoin);
            Assert.Equal(1, item.levelItem);
            Assert.Equal(22f, item.ATK);
        }

        [Fact]
        public void CraftAddsAnItemUnlessTheBagIsFull()
        {
            GameManager.totalCoin = 1000;
            GameManager.NumberMaterial[0] = 4;
            DataController.ItemBags.Clear();
            SystemCraftItem craft = Open<SystemCraftItem>(8);
            // The tick after choosing category 1 lets its list build before ItemCraft is looked
            // up.
            craft.OnclickCategoryTypeItem(1);
            Engine.Tick(Commands.FrameTime);
            Object.FindObjectOfType<ItemCraft>().OnclickMyseft();
            // A craft costs 100 coins and 2 of material 0 (4 to 2), and puts one item of type 3
            // into the emptied bag.
            craft.OnclickCraft();
            Assert.Equal(900, (int)GameManager.totalCoin);
            Assert.Equal(2, GameManager.NumberMaterial[0]);
            Assert.Equal(3, DataController.ItemBags.Single().type);

            Commands.Wait(5f);
            // With the bag capped at 1 and one item already in it, the craft is refused without
            // charge. The cap is set back to 30 before the asserts, so a failing assert cannot
            // leave it at 1 for later tests.
            GameManager.totalSlotBag = 1;
            craft.OnclickCraft();
            GameManager.totalSlotBag = 30;
            Assert.Single(DataController.ItemBags);
            Assert.Equal(900, (int)GameManager.totalCoin);
        }

        [Fact]
        public void AnItemIsEquippedThenSold()
        {
            GameManager.levelHero[0] = 1;
            // Coins start at 0 so that sale prices can be read straight off totalCoin.
            GameManager.totalCoin = 0;
            ItemController item = new ItemController { levelID = 1, isUse = -1, nameImage = "Weapon_0_1" };
            DataController.ItemBags.Clear();
            DataController.ItemBags.Add(item);
            SystemInventoryController inventory = Open<SystemInventoryController>(3);
            Object.FindObjectOfType<ItemNotEquip>().OnclickMyseft();
            inventory.OnclickEquip();
            // Equipping moves isUse from -1 to 0.
            Assert.Equal(0, item.isUse);

            // Selling waits for a confirmation. The tick lets the notice appear, and the notice of
            // type 1 is the one whose Yes completes the sale. A level-0 item fetches 5 coins.
            inventory.OnclickSell();
            Engine.Tick(Commands.FrameTime);
            Object.FindObjectsOfType<NotificeController>().Single(n => n.type == 1).OnclickYes();
            Assert.Empty(DataController.ItemBags);
            Assert.Equal(5, (int)GameManager.totalCoin);

            // An item at its top level, picked after another one, sells at its own price.
            DataController.ItemBags.Add(new ItemController { levelID = 1, isUse = -1, nameImage = "Weapon_0_1" });
            DataController.ItemBags.Add(new ItemController { levelID = 1, isUse = -1, nameImage = "Weapon_0_1", levelItem = 10 });
            inventory = Open<SystemInventoryController>(3);
            Object.FindObjectsOfType<ItemNotEquip>()[0].OnclickMyseft();
            Object.FindObjectsOfType<ItemNotEquip>()[1].OnclickMyseft();
            inventory.OnclickSell();
            Engine.Tick(Commands.FrameTime);
            Object.FindObjectsOfType<NotificeController>().Single(n => n.type == 1).OnclickYes();
            // The total is 5 from the first sale plus 31 for the level-10 item.
            Assert.Equal(5 + 31, (int)GameManager.totalCoin);
        }

        [Fact]
        public void PickingALanguageChangesTheTextsShownAfterAndAtTheNextStart()
        {
            // Main starts in English because Harness.Start sets languageSave. Picking language 1
            // makes the heroes screen show its level label in that language.
            MainController main = Main();
            main.OnclickSetting();
            Object.FindObjectOfType<SystemSettingController>().OnclickLanguage();
            Object.FindObjectOfType<SystemLanguageController>().OnclickPickLanguage(1);
            main.BtnBack(0);
            Commands.Wait(1f);
            Assert.True(Shows("Cấp 1"));
            // Quit writes the save into Engine.DataPath, which the new process below reads.
            Engine.Quit();

            // the next start: the program in a new process on the same save, the heroes screen opened before the settings
            ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                StandardOutputEncoding = Encoding.UTF8
            };
            // GAME_DATA_DIR points the host at this run's data folder, so it loads the language
            // picked above.
            start.Environment["GAME_DATA_DIR"] = Engine.DataPath;
            using (Process host = Process.Start(start))
            {
                // The script follows Main's steps, opens screen 0 and then prints the shown texts.
                // Closing stdin ends the input, so the host reaches quit and ReadToEnd returns.
                host.StandardInput.Write("wait 3\nscene Main\ncall MainController.BtnBack 0\nwait 1\nshow\nquit\n");
                host.StandardInput.Close();
                // Matching the colon-space before the label and the newline after it keeps a
                // longer text that merely contains the label from counting.
                Assert.Contains(": Cấp 1\n", host.StandardOutput.ReadToEnd());
            }
        }
    }
}
