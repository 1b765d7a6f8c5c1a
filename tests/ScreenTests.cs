/*
 * Taps through the screens opened from Main and checks what they display and what they change in
 * GameManager and DataController. Each test starts a fresh English save and sets the balances it
 * needs. It then sends call lines through Run, waiting out animations between them. Shown collects
 * one Text string from every instance of a component, so a whole list on screen can be compared in
 * one assertion.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using static Game.Tests.Harness;

namespace Game.Tests
{
    /// <summary>The screens Main opens and the screens they open in turn, run by the player's taps.</summary>
    public class ScreenTests
    {
        /// <summary>Starts on a fresh save in English and goes on to Main.</summary>
        private static void StartInMain()
        {
            // English is set before the start, so text checks such as "Not enough gold" match.
            GameManager.languageSave = "English";
            Harness.Start();
            Run("wait 3", "scene Main");
        }

        private static string[] Shown<T>(System.Func<T, Text> text) where T : Component
        {
            // Order follows Object.FindObjectsOfType, which the whole-array comparisons below rely
            // on.
            return Object.FindObjectsOfType<T>().Select(part => text(part).text).ToArray();
        }

        [Fact]
        public void TenPullRevealsTenNamedCardsThenConfirm()
        {
            StartInMain();
            // Sets the gem balance the ten pull draws from.
            GameManager.totalGem = 1400;
            Run("call MainController.BtnBack 6", "wait 1", "call SummonController.OnclickSummonHeroTen", "wait 6");
            // Tapping the special stone and skipping reveals every card; the waits cover the
            // animations.
            Run("call StoneSpecial.OnclickMySefl", "wait 6", "call SummonController.OnclickSkipTenTime", "wait 3");
            SummonController summon = Find<SummonController>();
            // Counts the cards whose name is a known hero, so ten means every card was revealed
            // with a real name.
            Assert.Equal(10, Shown<CardSummon>(card => card.textNameHero).Count(name => GameManager.nameAllheroes.Contains(name)));
            Assert.True(summon.BtnConfirm.activeSelf);

            Run("call SummonController.OnclickConfirm");
            // Confirm removes every CardSummon from the scene.
            Assert.Empty(Object.FindObjectsOfType<CardSummon>());
        }

        [Fact]
        public void OddsBoardAndLibraryShowEveryHero()
        {
            StartInMain();
            Run("call MainController.BtnBack 6", "wait 1", "call SummonController.OnclickSummonChance", "wait 1");
            SummonChance odds = Find<SummonChance>();
            // Joins the normal, rare and mythical percent texts; 21 of them must end in "%".
            string[] values = odds._textpercentNormal.Concat(odds._textpercentRare).Concat(odds._textpercentMythical).Select(t => t.text).ToArray();
            Assert.Equal(21, values.Count(value => value.EndsWith("%")));
            Assert.Equal("1.2%", odds._textpercentMythical[6].text);

            Run("call SummonChance.OnclickBack", "call SummonController.OnclickLibrary", "wait 1");
            // The library lists every hero name, in nameAllheroes order.
            Assert.Equal(GameManager.nameAllheroes, Shown<CardLibrary>(card => card.textNameHero));
            Run("call CardLibrary#2.OnclickMysefl", "wait 1");
            // Tapping library card #2 opens the hero screen on hero id 1.
            Assert.Equal(1, Find<SystemHeroController>().idHr);
        }

        [Fact]
        public void AwakeningSpendsItsCostsAndRefusesWithTooLittleGold()
        {
            StartInMain();
            // 1000 coins and 100 stones, with hero 0 at level 1, fund one transform but not a
            // second.
            GameManager.totalCoin = 1000;
            GameManager.totalStone = 100;
            GameManager.levelHero[0] = 1;
            Run("call MainController.BtnBack 0", "wait 1", "call SystemHeroController.OnclickAwekening", "wait 1");
            Assert.Equal("500", Find<AwekeningHeroes>().textGold.text);
            Run("call AwekeningHeroes.OnclickTransform");
            Assert.Equal(500, (int)GameManager.totalCoin);
            Assert.Equal(85, (int)GameManager.totalStone);
            // One transform costs 500 gold and 15 stones and raises hero 0's levelQuality to 1.
            Assert.Equal(1, DataController.GetHeroByID(0).levelQuality);

            Run("call AwekeningHeroes.OnclickTransform");
            Assert.Equal(500, (int)GameManager.totalCoin);
            Assert.Equal(1, DataController.GetHeroByID(0).levelQuality);
            // The second transform is refused: coins and quality stay as they were, and the notice
            // reads "Not enough gold".
            Assert.Equal("Not enough gold", Find<NotificeController>().textNotifice.text);
        }

        [Fact]
        public void ModifyOpensTheHeroScreenFromTheMapAndDeadCityAndBackClosesIt()
        {
            StartInMain();
            Run("call MainController.OnclickStart", "wait 4", "call SelectMapController.OnclickMap 0", "wait 1",
                "call WindowStageController.OnclickModify", "wait 1");
            Assert.Equal("Level 1", Find<SystemHeroController>().levelHero.text);
            Run("call SystemHeroController.OnclickBack", "wait 1");
            // Find returns null after Back, so the hero screen is gone, not only covered.
            Assert.Null(Find<SystemHeroController>());

            // The same check from the Dead City screen, opened with BtnBack 5.
            Run("scene Main", "call MainController.BtnBack 5", "wait 1", "call DeadCityController.OnclickModify", "wait 1");
            Assert.Equal("Level 1", Find<SystemHeroController>().levelHero.text);
            Run("call SystemHeroController.OnclickBack", "wait 1");
            Assert.Null(Find<SystemHeroController>());
        }

        [Fact]
        public void AFullBagOpensAndABagItemEnhances()
        {
            StartInMain();
            DataController.ItemBags.Clear();
            GameManager.totalCoin = 1000;
            // Empties the bag and funds one upgrade: 100 of the 1000 coins are spent below, with 5
            // each of the first three upgrade materials.
            GameManager.MaterialUpgrade = new[] { 5, 5, 5, 0, 0, 0 };
            Run("call MainController.BtnBack 2", "wait 1");
            // Each of three rounds opens ten chests, so the bag ends with 30 items.
            for (int i = 0; i < 3; i++)
            {
                Run("call ShopChest.OnclickOpenChest 0", "call ShopChest.OnclickOpenTen", "wait 6", "call OpenChest.OnclickOk", "wait 1");
            }
            Run("call SystemShopController.OnclickBack", "wait 1", "call MainController.BtnBack 3", "wait 2");
            Assert.Equal(30, Object.FindObjectsOfType<ItemNotEquip>().Length);

            // The item checked is entry 29 of FindObjectsOfType, while the tap goes to
            // ItemNotEquip#30.
            ItemController item = DataController.ItemBags.Single(bag => bag.ItemID == Object.FindObjectsOfType<ItemNotEquip>()[29].ItemID);
            Run("call ItemNotEquip#30.OnclickMyseft", "call SystemInventoryController.OnclickBtnUpgrade",
                "call SystemInventoryController.OnclickUpgrade 0", "wait 3");
            Assert.Equal(900, (int)GameManager.totalCoin);
            // An upgrade costs 100 coins and may fail, so either the item's level or its failure
            // count went up by one.
            Assert.True(item.levelItem == 1 || item.numberFailed == 1);

            Run("call SystemShopInventory.OnclickBack", "wait 1");
            Assert.Null(Find<SystemShopInventory>());
            // ItemBags is static, so the bag is cleared again for later tests.
            DataController.ItemBags.Clear();
        }

        [Fact]
        public void MaterialsListShowsOwnedCounts()
        {
            StartInMain();
            Run("call MainController.BtnBack 8", "wait 1");
            string[] owned = GameManager.MaterialUpgrade.Concat(GameManager.MaterialCondition).Concat(GameManager.NumberMaterial)
                .Where(count => count > 0).Select(count => "x" + count).ToArray();
            Assert.NotEmpty(owned);
            Assert.Equal(owned, Shown<MaterialShow>(icon => icon._textNumber));
            Run("call MaterialShow#2.OnclickMySelf");
            // Tapping the second icon opens the craft screen's info panel.
            Assert.True(Find<SystemCraftAndUpgrade>().Info.activeSelf);
        }
    }
}
