/*
 * Drives the started program through Harness script lines and checks the menu's own bookkeeping
 * against the GameManager and DataController statics. Each test first sets the saved statics that
 * the checked logic reads. It then starts the program, sends taps through Run and reads back
 * lists, counts and saved timestamps. List checks use Assert.Same and Assert.NotSame, so "kept"
 * means the very same list instance and "restocked" means a new one. Tests that need a restart
 * keep the save path that Begin returns and pass it back after Engine.Quit, so the same save loads
 * again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.Harness;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>The menu's own logic: shop stocks, talents, the daily collect, the day's turnover and the mines.</summary>
    public class MenuLogicTests
    {
        /// <summary>Starts the program in English and goes on to Main.</summary>
        private static string Begin(string path = null)
        {
            GameManager.languageSave = "English";
            // Harness.Start returns the save path it used; callers keep it to restart on the same
            // save.
            path = Harness.Start(path);
            Run("wait 3", "scene Main");
            return path;
        }

        private static float HeroesHp()
        {
            // Adds up hp over every SetDataHeroesGamePlay in the scene, so two battles can be
            // compared by the team's total.
            return Object.FindObjectsOfType<SetDataHeroesGamePlay>().Sum(hero => hero.hp);
        }

        [Fact]
        public void ItemShopStocksOnAFirstRunAndRestocksOncePastItsPeriod()
        {
            // Reset before Begin, so the program starts with checkItemRefresh at 0, the first-run
            // case this test checks.
            GameManager.checkItemRefresh = 0;
            Begin();
            // BtnBack 2 opens the shop screen, whose opening fills DataController.ListItemRefresh.
            Run("call MainController.BtnBack 2");
            List<ItemsRefresh> stock = DataController.ListItemRefresh;
            ItemShop[] cards = Find<SystemShopController>().itemShops;
            Assert.Equal(6, stock.Count);
            // The six entries come in a fixed order of typeShop values.
            Assert.Equal(new[] { 3, 3, 5, 6, 1, 2 }, stock.Select(entry => entry.typeShop));
            Assert.All(stock, entry => Assert.True(entry.valuePrice > 0));
            // Cards and stock entries pair by position, and each card shows its entry's valuePrice
            // as text.
            Assert.Equal(stock.Select(entry => entry.valuePrice.ToString()), cards.Select(card => card.textPrice.text));

            Run("call SystemShopController.OnclickBack", "call MainController.BtnBack 2");
            // Reopening within the period must hand back the same list instance, not an equal
            // copy.
            Assert.Same(stock, DataController.ListItemRefresh);

            // The saved time is DateTime.ToBinary text; moving it back by exactly RefreshTime
            // seconds puts the next opening at the end of the period.
            GameManager._saveTimeItemShop = DateTime.Now.AddSeconds(-SystemShopController.RefreshTime).ToBinary().ToString();
            Run("call SystemShopController.OnclickBack", "call MainController.BtnBack 2");
            Assert.NotSame(stock, DataController.ListItemRefresh);
            // The restock rewrites the saved time to now, within 5 seconds of the test's clock.
            Assert.InRange((DateTime.Now - DateTime.FromBinary(Convert.ToInt64(GameManager._saveTimeItemShop))).TotalSeconds, 0, 5);
        }

        [Fact]
        public void ChaosGateShopStocksOnceADay()
        {
            GameManager.checkItemChaoGate = 0;
            // With isLogin at 0, OnclickChaoGate opens LoginDialog instead (see ServicesTests), so
            // a nonzero value is set before the start.
            GameManager.isLogin = 2;
            Begin();
            Run("call MainController.OnclickChaoGate");
            List<ItemsRefresh> stock = DataController.ListItemChaoGate;
            Assert.Equal(6, stock.Count);

            Run("call ChaoGateController.OnclickBack", "call MainController.OnclickChaoGate");
            Assert.Same(stock, DataController.ListItemChaoGate);

            // _saveDay holds a day of the year; setting it to yesterday's makes the next opening
            // fall on a new day.
            GameManager._saveDay = DateTime.Now.AddDays(-1).DayOfYear;
            Run("call ChaoGateController.OnclickBack", "call MainController.OnclickEvent", "call MainController.OnclickChaoGate");
            Assert.NotSame(stock, DataController.ListItemChaoGate);
            Assert.Equal(6, DataController.ListItemChaoGate.Count);
        }

        [Fact]
        public void ATalentPointRaisesATalentThatTheNextBattleApplies()
        {
            // Zeroed talent arrays of 14 entries and a single point, so exactly one upgrade is
            // affordable and a second must be refused.
            GameManager.levelTalentAtk = new int[14];
            GameManager.levelTalentDef = new int[14];
            GameManager.levelTalentSupport = new int[14];
            GameManager.totalPointTeam = 1;
            // A first battle with every talent at 0 gives the hp baseline.
            BattleTests.Battle<UIGamePlayTest>("GamePlay", () => Run("scene SelectMap"));
            float before = HeroesHp();
            int heroes = Object.FindObjectsOfType<SetDataHeroesGamePlay>().Length;

            BattleTests.Battle<UIGamePlayTest>("GamePlay", () =>
            {
                // BtnBack 1 opens the talent tree; set 1 and talent 0 pick the talent that
                // levelTalentDef[0] counts.
                Run("scene Main", "call MainController.BtnBack 1", "call SystemSkillTreeController.OnclickSet 1",
                    "call SystemSkillTreeController.OnclickTalent 0", "call SystemSkillTreeController.OnclickUpgrade");
                Assert.Equal(1, GameManager.levelTalentDef[0]);
                Assert.Equal(0, (int)GameManager.totalPointTeam);
                Assert.Equal("1", Find<SystemSkillTreeController>().textLevel.text);

                // With no points left, this upgrade must leave the level at 1.
                Run("call SystemSkillTreeController.OnclickUpgrade");
                Assert.Equal(1, GameManager.levelTalentDef[0]);
                Run("scene SelectMap");
            });
            // Defence talent 0 at level 1 adds 100 hp to each hero; for example, three heroes
            // totalling 1500 hp must total 1800.
            Assert.Equal(before + 100f * heroes, HeroesHp());
        }

        [Fact]
        public void DailyCollectPaysWhatAccruedAndAVideoDoublesItOnceADay()
        {
            Begin();
            // Clears the day's collect flags and the accrued time, so accrual starts from this
            // point.
            GameManager.dailyCollect = new int[2];
            GameManager.countDailyCollect = 0f;
            Run("call MainController.OnclickDailyCollect", "wait 45");
            DailyCollectDialog dialog = Find<DailyCollectDialog>();
            // Accrual is linear and truncated, coinFull × elapsed / FullTime; for example,
            // coinFull 1000 after 45 of 3600 gives 12.5, so 12.
            int accrued = (int)(dialog.coinFull * GameManager.countDailyCollect / DailyCollectDialog.FullTime);
            // At least 10 coins shows that time really accrued during the wait.
            Assert.True(accrued >= 10);
            int coins = GameManager.totalCoin;
            dialog.OnclickCollect();
            Assert.Equal(coins + accrued, (int)GameManager.totalCoin);
            // Collecting resets the counter, so the next accrual starts from 0.
            Assert.Equal(0f, GameManager.countDailyCollect);

            Run("wait 45");
            accrued = (int)(dialog.coinFull * GameManager.countDailyCollect / DailyCollectDialog.FullTime);
            coins = GameManager.totalCoin;
            dialog.OnclickCollectX2();
            // The first double collect of the day pays twice the accrual.
            Assert.Equal(coins + 2 * accrued, (int)GameManager.totalCoin);

            Run("wait 45");
            dialog.OnclickCollectX2();
            // A second double collect on the same day pays nothing; the total keeps its value from
            // the first.
            Assert.Equal(coins + 2 * accrued, (int)GameManager.totalCoin);
            dialog.OnclickVideoCollect();
            // The video collect sets the counter straight to FullTime, a full accrual.
            Assert.Equal(DailyCollectDialog.FullTime, GameManager.countDailyCollect);
        }

        [Fact]
        public void DailyQuestsStartOverOnTheNextDay()
        {
            string path = Begin();
            MissionMain quest = DataController.GetMissionMainByID(GameManager.idMissionDaily[0]);
            // Progress of 5 on the first daily quest is sent as a MissionSystem event and must
            // survive a quit and restart on the same save.
            EventManager.TriggerEvent("MissionSystem", quest.idMission, 5);
            Engine.Quit();
            Begin(path);
            Assert.Equal(5, DataController.GetMissionMainByID(quest.idMission).progress);

            // Moving _saveDay back one day makes the next start fall on a new day.
            GameManager._saveDay = DateTime.Now.AddDays(-1).DayOfYear;
            Engine.Quit();
            Begin(path);
            int[] daily = CSVReader.dataMission.Where(x => x.type == 1).Select(x => x.id).ToArray();
            Assert.Equal(10, GameManager.idMissionDaily.Distinct().Count());
            Assert.All(GameManager.idMissionDaily, id => Assert.Contains(id, daily));
            // On the new day there are ten distinct daily ids, all drawn from CSV rows of type 1,
            // and every daily mission's progress is back at 0.
            Assert.All(DataController.ListMissionDaily, mission => Assert.Equal(0, mission.progress));

            Run("call MainController.BtnBack 4", "call SystemMissionController.OnclickBtnAll 1", "wait 1");
            int[] shown = Object.FindObjectsOfType<MissionController>().Where(row => row.typeMission == 1).Select(row => row._Mission.idMission).ToArray();
            // The mission screen's daily tab must list exactly the chosen ids; both sides are
            // sorted, so order does not matter.
            Assert.Equal(GameManager.idMissionDaily.OrderBy(id => id), shown.OrderBy(id => id));
        }

        [Fact]
        public void MinesCountTheWholeSpanSinceTheirCollect()
        {
            Begin();
            GameManager._saveTimeGoldMine = DateTime.Now.AddHours(-25).ToBinary().ToString();
            DateTime soul = DateTime.Now.AddHours(-25);
            // Both mines were last collected 25 hours ago; the soul time is kept to check how far
            // the collect moves it.
            GameManager._saveTimeSoulMine = soul.ToBinary().ToString();
            GameManager.totalCoin = 0;
            Run("call MainController.BtnBack 2", "call ShopFacility.OnclickBuySoulMine", "wait 2");
            // After 25 hours the gold mine's timer text reads 0:00:00.
            Assert.Equal("0:00:00", Find<ShopFacility>()._textTimeGold.text);

            Run("call ShopFacility.OnclickReceiveGold", "call ShopFacility.OnclickReceiveSoul", "wait 1");
            Assert.Equal(1000, (int)GameManager.totalCoin);
            // Gold pays 1000. The soul mine's saved time moves forward exactly 24 hours from its
            // old value rather than to now, so the extra hour carries over.
            Assert.Equal(soul.AddHours(24), DateTime.FromBinary(Convert.ToInt64(GameManager._saveTimeSoulMine)));
        }
    }
}
