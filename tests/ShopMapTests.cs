/*
 * Checks the shop, chests, gold mine, wheel, daily quests, map and stage picker, hero energy, cup
 * rewards, island and lobbies. Most steps go through Harness.Run, using the same command lines the
 * host reads: "scene", "call Type.Method args" and "wait seconds". Direct calls are used where two
 * taps must land in the same frame. Begin starts a run on a fresh data folder and waits three
 * seconds so the first scene hands on. Each test then sets GameManager's static totals and flags
 * to known values before tapping. The asserts read back the totals, DataController rows and UI
 * state the taps change, and the wheel's private draw is sampled by reflection.
 */
using System;
using System.IO;
using Host;
using Obreria;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using static Game.Tests.Harness;

namespace Game.Tests
{
    /// <summary>Shop, wheel, quests, the map and stage picker and the lobbies, run by the player's taps.</summary>
    public class ShopMapTests
    {
        /// <summary>Starts the program and lets the first scene hand on to Login.</summary>
        private static void Begin()
        {
            Harness.Start();
            Run("wait 3");
        }

        [Fact]
        public void ChestIsPaidInGemsAndRefusedWithTooFew()
        {
            Begin();
            GameManager.totalGem = 100;
            foreach (int type in new[] { 0, 3, 4, 5, 6, 7, 8 })
            {
                for (int i = 0; i < 8; i++)
                {
                    // Each row is a JSON round-trip copy of Items[2], so editing it leaves the
                    // original alone. 7 types times 8 give 56 level-1 rows, alternating colour 0
                    // and 1. Type-0 rows are tied to heroes 0 to 3 (i / 2), and the others to none
                    // (-1).
                    ItemController row = JsonUtility.FromJson<ItemController>(JsonUtility.ToJson(DataController.Items[2]));
                    row.type = type;
                    row.levelID = 1;
                    row.colour = i % 2;
                    row.heroID = type == 0 ? i / 2 : -1;
                    DataController.Items.Add(row);
                }
            }
            int bag = DataController.ItemBags.Count;
            // Opening chest 1 once costs 20 gems (100 to 80) and adds one item to the bag.
            Run("scene Main", "call MainController.BtnBack 2", "call ShopChest.OnclickOpenChest 1", "call ShopChest.OnclickOpenOne", "wait 3");
            Assert.Equal(80, (int)GameManager.totalGem);
            Assert.Equal(bag + 1, DataController.ItemBags.Count);

            GameManager.totalGem = 10;
            // OnclickOk closes the first result. With only 10 gems the second open is refused: no
            // charge, no new item, and no OpenChest window left open.
            Run("call OpenChest.OnclickOk", "call ShopChest.OnclickOpenOne", "wait 3");
            Assert.Equal(10, (int)GameManager.totalGem);
            Assert.Equal(bag + 1, DataController.ItemBags.Count);
            Assert.Null(Find<OpenChest>());
        }

        [Fact]
        public void ShopItemIsPaidGrantedOnceAndRefusedWithoutCoins()
        {
            GameManager.languageSave = "English";
            GameManager.checkItemRefresh = 0;
            Begin();
            GameManager.totalGem = 40;
            GameManager.totalEnergy = 0;
            GameManager.totalCoin = 100;
            Run("scene Main", "call MainController.BtnBack 2");
            // The asserts tie ItemShop#6 to cards[5], which sells the energy row
            // ListItemRefresh[5]. ItemShop#5 sells the stone row at index 4.
            ItemShop[] cards = Find<SystemShopController>().itemShops;
            ItemsRefresh energy = DataController.ListItemRefresh[5], stones = DataController.ListItemRefresh[4];
            // Energy costs 30 gems (40 to 10) and grants 30 energy. The row is then marked sold
            // out and its card stops taking taps.
            Run("call ItemShop#6.OnclickMySefl", "call InfoBuyItem.OnclickOk");
            Assert.Equal(10, (int)GameManager.totalGem);
            Assert.Equal(30, (int)GameManager.totalEnergy);
            Assert.Equal(1, energy.soldOut);
            Assert.False(cards[5].GetComponent<Button>().interactable);

            // With 100 coins the stone offer is refused: coins and soldOut stay unchanged and the
            // notice is shown.
            Run("call ItemShop#5.OnclickMySefl", "call InfoBuyItem.OnclickOk");
            Assert.Equal(100, (int)GameManager.totalCoin);
            Assert.Equal(0, stones.soldOut);
            Assert.Contains(Object.FindObjectsOfType<Text>(), text => text.text == "Not enough gold");
        }

        [Fact]
        public void GoldMineCollectsOnlyOnceItsFourHoursHavePassed()
        {
            Begin();
            // With the last collection only an hour ago, tapping pays nothing.
            GameManager._saveTimeGoldMine = DateTime.Now.AddHours(-1).ToBinary().ToString();
            GameManager.totalCoin = 0;
            Run("scene Main", "call MainController.BtnBack 2", "call ShopFacility.OnclickReceiveGold", "wait 1");
            Assert.Equal(0, (int)GameManager.totalCoin);

            // Closing and reopening the shop makes the screen read the save time that is moved
            // five hours back just after.
            Run("call SystemShopController.OnclickBack", "wait 1");
            GameManager._saveTimeGoldMine = DateTime.Now.AddHours(-5).ToBinary().ToString();
            Run("call MainController.BtnBack 2", "wait 1");
            // Two taps within one time check (the stand-in's lasts a frame) are paid once.
            Find<ShopFacility>().OnclickReceiveGold();
            Find<ShopFacility>().OnclickReceiveGold();
            // Three taps in all pay a single collection of 1000 coins. Neither the same-frame
            // second tap nor the later third tap pays again.
            Run("wait 1", "call ShopFacility.OnclickReceiveGold", "wait 1");
            Assert.Equal(1000, (int)GameManager.totalCoin);
        }

        [Fact]
        public void WheelSpinsForATicketOnly()
        {
            Begin();
            GameManager.totalTicket = 1;
            // One ticket buys a spin. The seven seconds let the wheel stop and show the prize
            // notice.
            Run("scene Main", "call MainController.BtnBack 7", "call LuckyCircle.onClickSpinNow", "wait 7");
            Assert.Equal(0, (int)GameManager.totalTicket);
            Assert.True(Find<LuckyCircle>().NotificeBonus.activeSelf);

            // With no ticket left the spin is refused: the button stays interactable and no prize
            // notice opens.
            Run("call LuckyCircle.OnclickCloseNoti", "call LuckyCircle.onClickSpinNow");
            Assert.True(Find<LuckyCircle>().spinButton.interactable);
            Assert.False(Find<LuckyCircle>().NotificeBonus.activeSelf);
        }

        [Fact]
        public void WheelPrizesFollowTheirWeights()
        {
            Begin();
            Run("scene Main", "call MainController.BtnBack 7");
            LuckyCircle wheel = Find<LuckyCircle>();
            // One counter for each of the 12 prize slots, indexed by idLucky.
            int[] counts = new int[12];
            for (int i = 0; i < 20000; i++)
            {
                // RandomLuckyCircle is called directly, without any spin animation, and leaves the
                // chosen slot in the private idLucky field.
                typeof(LuckyCircle).GetMethod("RandomLuckyCircle", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(wheel, null);
                counts[(int)typeof(LuckyCircle).GetField("idLucky", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(wheel)]++;
            }
            // The ranges out of 20000 are: slot 0 from 18% to 21%, slot 4 from 18.5% to 21.5%,
            // slot 1 from 4% to 6%, and slots 3, 5, 9, 10 and 11 together from 0.3% to 1%.
            Assert.InRange(counts[0], 3600, 4200);
            Assert.InRange(counts[4], 3700, 4300);
            Assert.InRange(counts[1], 800, 1200);
            Assert.InRange(counts[3] + counts[5] + counts[9] + counts[10] + counts[11], 60, 200);
        }

        [Fact]
        public void FinishedDailyQuestIsClaimedOnce()
        {
            Begin();
            MissionMain chests = DataController.GetMissionMainByID(GameManager.idMissionDaily[0]);
            // Progress and stars are zeroed so the event below moves progress from 0 to exactly 5.
            chests.progress = chests.starMission = 0;
            EventManager.TriggerEvent("MissionSystem", chests.idMission, 5);
            Assert.Equal(5, chests.progress);
            GameManager.totalCoin = 0;
            GameManager.totalGem = 0;
            // Tab 1 of the quests screen lists this quest. Its row is found by the mission it is
            // bound to rather than by position.
            Run("scene Main", "call MainController.BtnBack 4", "call SystemMissionController.OnclickBtnAll 1", "wait 1");
            MissionController row = Array.Find(Object.FindObjectsOfType<MissionController>(), m => m._Mission == chests);
            row.OnclickReceive();

            // Claiming sets starMission to 1, hides the receive button and grants some coins or
            // gems.
            Assert.Equal(1, chests.starMission);
            Assert.False(row.btnReceive.activeSelf);
            Assert.True(GameManager.totalCoin + GameManager.totalGem > 0);
            Run("wait 2");
            // After two seconds, the screen's coin and gem labels show the new totals as whole
            // numbers.
            Assert.Equal(((int)GameManager.totalCoin).ToString(), Find<SystemMissionController>().textCoin.text);
            Assert.Equal(((int)GameManager.totalGem).ToString(), Find<SystemMissionController>().textGem.text);
        }

        [Fact]
        public void MapsAndModesUnlockByClearedStages()
        {
            Begin();
            // With 12 easy stages cleared and no hard ones, map 1 opens while map 2 and the island
            // stay locked.
            GameManager.key_stageEasy = 12;
            GameManager.key_stageHard = 0;
            GameManager.indexPickStage = -1;
            Run("scene SelectMap", "wait 1");
            SelectMapController select = Find<SelectMapController>();
            Assert.True(select.map[1].GetComponent<Button>().interactable);
            Assert.False(select.map[2].GetComponent<Button>().interactable);
            Assert.False(select.mapFreemanIsland.GetComponent<Button>().interactable);

            // On map 0, mode 2 is refused and the mode stays EASY, while mode 1 switches it to
            // HARD.
            Run("call SelectMapController.OnclickMap 0", "wait 1", "call WindowStageController.OnclickChangeMode 2", "wait 1");
            Assert.Equal(KeyEasyHardHell.EASY, GameManager.key_EasyHardHelll);
            Run("call WindowStageController.OnclickChangeMode 1", "wait 1");
            Assert.Equal(KeyEasyHardHell.HARD, GameManager.key_EasyHardHelll);

            // On map 1, the same mode 1 tap leaves the mode at EASY.
            Run("call WindowStageController.OnclickBack", "wait 1", "call SelectMapController.OnclickMap 1", "wait 1", "call WindowStageController.OnclickChangeMode 1");
            Assert.Equal(KeyEasyHardHell.EASY, GameManager.key_EasyHardHelll);
        }

        [Fact]
        public void StageLaunchesOnlyWithHeroEnergy()
        {
            Begin();
            GameManager.Tutorial = 10;
            GameManager.key_stageEasy = 3;
            GameManager.heroesBattle = new[] { 0, -1, -1 };
            // The knight (hero 0) is the only battle hero, and both team energy and hero energy
            // are 0.
            GameManager.totalEnergy = 0;
            HeroInfo knight = DataController.GetHeroByID(0);
            knight.energy = 0;
            Run("scene SelectMap", "call SelectMapController.OnclickMap 0", "wait 1", "call StageController.OnclickMySelf",
                "call WindowStageController.OnclickStart", "call WindowStageController.OnclickStart");
            // With no energy anywhere, the two start taps end on the shop screen.
            Assert.NotNull(Find<SystemShopController>());

            GameManager.totalEnergy = 10;
            // With 10 team energy, the refill notice's OK spends 4 of it (10 to 6) and fills the
            // knight to 20.
            Run("call WindowStageController.OnclickStart", "call NotificeEnergy.OnclickOK", "wait 1");
            Assert.Equal(6, (int)GameManager.totalEnergy);
            Assert.Equal(20f, knight.energy);

            Run("call WindowStageController.OnclickStart");
            // The start now goes through: the stage's energy cost is taken from the knight,
            // indexLoading is set to 1 and the Loading scene loads.
            Assert.Equal(20f - DataController.GetStageInfoByIDStage((int)GameManager.stage).energy, knight.energy);
            Assert.Equal(1, GameManager.indexLoading);
            Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void HeroEnergyComesBackOnePointEveryFiveMinutes()
        {
            Begin();
            GameManager.Tutorial = 10;
            HeroInfo knight = DataController.GetHeroByID(0);
            knight.energy = 0;
            // A save time 17 min 50 s back holds three full 5-minute periods. Opening the map
            // gives 3 points and moves the save time forward by those 15 minutes, keeping 2 min 50
            // s toward the next point.
            DateTime saved = DateTime.Now.AddMinutes(-17).AddSeconds(-50);
            GameManager._saveTime = saved.ToBinary().ToString();
            Run("scene SelectMap", "call SelectMapController.OnclickMap 0", "wait 1");
            Assert.Equal(3f, knight.energy);
            Assert.Equal(saved.AddMinutes(15), DateTime.FromBinary(Convert.ToInt64(GameManager._saveTime)));

            Run("wait 135");
            // 2 min 50 s plus 135 s is 5 min 5 s, which completes one more period, so energy
            // reaches 4.
            Assert.Equal(4f, knight.energy);
        }

        [Fact]
        public void CupAtFiveStarsIsCollectedOnce()
        {
            Begin();
            GameManager.key_stageEasy = 3;
            GameManager.key_starEasy[0] = 5;
            GameManager.bonusEasy[0] = 0;
            GameManager.indexPickStage = 0;
            // Stage 0 has five stars and its cup not yet taken, and cupData lists three rewards of
            // types 0, 1 and 3.
            DataController.GetStageInfoByIDStage(0).cupData = "{\"cup\":[{\"type\":0,\"value\":100},{\"type\":1,\"value\":10},{\"type\":3,\"value\":5}]}";
            Run("scene SelectMap", "call SelectMapController.OnclickMap 0", "wait 1");
            WindowStageController window = Find<WindowStageController>();
            Assert.True(window.Collect.activeSelf);

            int before = GameManager.totalCoin + GameManager.totalGem + GameManager.totalEnergy + GameManager.totalStone;
            // Opening two of the cards and confirming marks the cup taken (bonusEasy[0] becomes
            // 1), raises the totals and hides the Collect button.
            Run("call WindowStageController.OnclickReceiveBonusStage", "wait 2", "call CollectCup.OnclickOpenCard 0", "call CollectCup.OnclickOpenCard 1",
                "wait 2", "call CollectCup.OnclickOk", "wait 1");
            Assert.Equal(1, GameManager.bonusEasy[0]);
            Assert.True(GameManager.totalCoin + GameManager.totalGem + GameManager.totalEnergy + GameManager.totalStone > before);
            Assert.False(window.Collect.activeSelf);
        }

        [Fact]
        public void IslandOpensFromTheMapAndItsBuildingShowsTheWheel()
        {
            Begin();
            GameManager.key_stageEasy = 18;
            // With 18 easy stages cleared, the island button opens the MapExtension scene.
            Run("scene SelectMap", "call SelectMapController.OnclickFreemanIsland", "wait 1");
            Assert.Equal("MapExtension", SceneManager.GetActiveScene().name);

            Run("call BuildingTrigger.OnFingerDown");
            Assert.NotNull(Find<LuckyCircle>());
        }

        [Fact]
        public void LobbiesStartDeadCityAndTheChaosGateShopSpendsItsCoins()
        {
            Begin();
            GameManager.levelTeam = 1;
            GameManager.key_EasyHardHelllDeadCity = 0;
            GameManager.heroesBattle = new[] { 0, -1, -1 };
            Run("scene Main", "call MainController.BtnBack 5", "call DeadCityController.OnclickBtnNormalHardHell 1");
            // At team level 1, the dead city's mode 1 is refused and the mode stays 0.
            Assert.Equal(0, (int)GameManager.key_EasyHardHelllDeadCity);

            GameManager.isLogin = 2;
            GameManager.checkItemChaoGate = 0;
            GameManager.totalCoinChao = 30;
            GameManager.totalEnergy = 0;
            Run("call MainController.OnclickChaoGate");
            ItemsRefresh energy = DataController.ListItemChaoGate[3];
            Find<ShopChaoGateController>().ShowUIBuyItem(energy);
            // The energy row is bought twice in a row but charged once: 10 chaos coins (30 to 20)
            // for 30 energy.
            Find<ShopChaoGateController>().ShowUIBuyItem(energy);
            Assert.Equal(20, (int)GameManager.totalCoinChao);
            Assert.Equal(30, (int)GameManager.totalEnergy);

            // Starting the dead city sets indexLoading to 3 and loads the Loading scene.
            Run("call DeadCityController.OnclickStart");
            Assert.Equal(3, GameManager.indexLoading);
            Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        }
    }
}
