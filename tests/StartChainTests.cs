/*
 * Checks the start chain: values saved on quit load again from the same data folder, the CSV
 * reader keeps its row, quoting and decimal rules, and mission event ids are routed to the system
 * or daily quest list.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartChainTests
    {
        [Fact]
        public void SecondRunLoadsWhatTheFirstSavedOnQuit()
        {
            // totalCoin is static and outlives the test, so its value is kept and restored at the
            // end.
            int coin = GameManager.totalCoin;
            string path = Harness.Start();
            Assert.Equal(8, DataController.ListHeroInfo.Count);
            GameManager.totalCoin = 4321;
            DataController.ListHeroInfo[2].soul = 7;
            DataController.ListMissionSystem[27].progress = 5;
            Engine.Quit();
            // Setting the coin total back before the second start means the 4321 read below can
            // only come from the saved data.
            GameManager.totalCoin = coin;

            // Passing the path keeps the same data folder and skips the first-run resets.
            Harness.Start(path);

            Assert.Equal(4321, (int)GameManager.totalCoin);
            Assert.Equal(7, DataController.GetHeroByID(2).soul);
            Assert.Equal(5, DataController.GetMissionMainByID(27).progress);
            Assert.Equal(60, DataController.ListStageInfo.Count);
            GameManager.totalCoin = coin;
        }

        [Fact]
        public void CsvSkipsHeaderAndBlankRowsKeepsQuotedCommasAndReadsDotDecimalsInAnyLocale()
        {
            Harness.Start();
            CSVReader reader = Object.FindObjectOfType<CSVReader>();
            // The header, the blank line and the row with an empty id are dropped, leaving 2 rows.
            // The \r\n row ending is accepted, and the quoted field keeps its comma, with each
            // doubled quote read as one.
            reader.gridDataMission = CSVReader.SplitCsvGrid(
                "id,star,type,type2,idbonus,bonus,maxprogress,nameicon\n" +
                "5,0,0,1,0,100,10,\"Icon, \"\"big\"\"\"\r\n" +
                "\n" +
                ",1,0,1,0,100,10,x\n" +
                "6,1,1,0,1,10,3,Daily\n");

            DataMission[] rows = reader.GetDataMission();

            Assert.Equal(2, rows.Length);
            Assert.Equal("Icon, \"big\"", rows[0].nameicon);
            Assert.Equal(6, rows[1].id);
            Assert.Equal("Daily", rows[1].nameicon);

            CultureInfo culture = CultureInfo.CurrentCulture;
            // de-DE writes decimals with a comma, so reading "1.2" as 1.2 shows the parsing does
            // not follow the current culture. The finally block restores the culture for later
            // tests.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                reader.gridDataAttributeHeroes = CSVReader.SplitCsvGrid(
                    "id,iatkB,iatkA,iatkS,ihpB,ihpA,ihpS,iarmorB,iarmorA,iarmorS\n" +
                    "0,5,6,7,50,60,70,1,1.2,1.4\n");
                Assert.Equal(1.2f, reader.GetDataAttributeHeroes()[0].iarmorA);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void MissionEventsReachSystemBelow1000AndDailyFrom1000()
        {
            Harness.Start();

            // Id 1000 reaches the first daily quest, and id 67 reaches system quest 67.
            EventManager.TriggerEvent("MissionSystem", 1000, 2);
            EventManager.TriggerEvent("MissionSystem", 67, 3);

            Assert.Equal(2, DataController.ListMissionDaily[0].progress);
            Assert.Equal(3, DataController.ListMissionSystem[67].progress);
        }
    }
}
