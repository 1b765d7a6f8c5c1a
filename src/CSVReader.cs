/*
 * Loads eight CSV TextAssets when the object wakes and turns them into the game's data tables.
 * LoadDataGame splits each asset into a string grid indexed [column, row] through SplitCsvGrid,
 * which uses SplitCsvLine's regex for the cells of each line. Each GetData method then walks its
 * grid from row 1, skips rows without a first cell, parses fixed column positions and returns a
 * typed array that Awake stores in a static field. Awake finally maps those arrays into
 * DataController's lists of items, spawns, stages, hero and enemy stats, hero attributes, starting
 * hero progress and missions. A cell that fails int.Parse or float.Parse throws and ends Awake at
 * that table.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using System;
using System.Globalization;

public class CSVReader : MonoBehaviour
{
    /// <summary>
    /// Assigned in the Inspector, one per table; LoadDataGame reads .text from each, so an unset
    /// asset throws there and Awake stops before any typed array is built.
    /// </summary>
    public TextAsset csvDataMission;
    public TextAsset csvDataItems;
    public TextAsset csvDataSpawn;
    public TextAsset csvDataStage;
    public TextAsset csvDataStatHero;
    public TextAsset csvDataStatEnemies;
    public TextAsset csvDataAttributeHeroes;
    public TextAsset csvDataQualityAttribute;
    /// <summary>
    /// Grids from SplitCsvGrid, indexed [column, row]. Row 0 is the header; every grid also has one
    /// trailing column and row that stay null, and cells past the end of a short line are null too.
    /// </summary>
    public string[,] gridDataMission;
    public string[,] gridDataItems;
    public string[,] gridDataSpawn;
    public string[,] gridDataStage;
    public string[,] gridDataStatHero;
    public string[,] gridDataStatEnemies;
    public string[,] gridDataAttributeHeroes;
    public string[,] gridDataQualityAttribute;
    /// <summary>
    /// Static, so any script can read the parsed tables without a reference to this component; each
    /// stays null until Awake assigns it, and another CSVReader waking later replaces them.
    /// </summary>
    public static DataMission[] dataMission;
    public static Items[] dataItems;
    public static SpawnEnemiesStg[] dataSpawns;
    public static StageData[] dataStage;
    public static StatHeroes[] dataStatHr;
    public static StatEnemies[] dataStatEnemies;
    public static AttributeHeroes[] dataAttributeHeroes;
    public static QualityAttributeHeroes[] dataQualityAttribute;
    /// <summary>
    /// Order matters here: LoadDataGame must fill the grids before any GetData call reads them, and
    /// the static arrays must be set before the DataController lists below are projected from them.
    /// </summary>
    public void Awake()
    {
        LoadDataGame();
        dataMission = GetDataMission();
        dataItems = GetDataItems();
        dataSpawns = GetDataSpawns();
        dataStage = GetDataStage();

        dataStatHr = GetDataStatHero();
        dataStatEnemies = GetDataStatEnemies();
        dataAttributeHeroes = GetDataAttributeHeroes();
        dataQualityAttribute = GetDataQualityAttribute();
        // Each table item becomes an ItemController: levelWear goes into requied and
        // upgradeCost/upgradeGem into priceUp/priceUpGem, the table's sub-stat strings fill the
        // stringsub fields while all eight numeric sub values start at 0, isUse is -1, and
        // levelItem, posList, the idSubStat, idSpecial and percentSpecial fields and numberFailed
        // are 0.
        DataController.Items = dataItems.Select(x => ItemController.Create(x.id, x.itemType, x.level, x.color, x.heroID, 0, x.levelWear, -1, 0, x.nameImage, x.hp, x.attack, x.armor, x.antimagic, x.speed, x.atkspeed, x.dodge, x.crit, x.critdamage, 0, 0, 0, 0, 0, 0, 0, 0, x.hpSub, x.attackSub, x.armorSub, x.antimagicSub, x.speedSub, x.atkSpeedSub, x.dodgeSub, x.critSub, x.upgradeCost, x.upgradeGem, x.priceSell, 0, 0, 0, 0, x.idMaterial, x.numberMaterial, x.priceCraft, 0)).ToList();
        DataController.ListDataSpawnEnemies = dataSpawns.ToList();
        // Three cup rewards (coins, stones, gems); CollectCup scales currencies by difficulty itself.
        string cup = "{\"cup\":[{\"id\":0,\"type\":0,\"value\":100},{\"id\":1,\"type\":3,\"value\":20},{\"id\":2,\"type\":1,\"value\":5}]}";
        // One StageInfo per stage row, keeping its id and the energy cost for each of the three
        // difficulties; all three cup fields share the same JSON string.
        DataController.ListStageInfo = dataStage.Select(x => new StageInfo { idStage = x.idStage, energy = x.energy, energyHard = x.energyHard, energyHell = x.energyHell, cupData = cup, cupDataHard = cup, cupDataHell = cup }).ToList();
        // The cur columns are passed twice, once as the base stats (attack, hp, armor and the
        // rest) and once as the current ones, so each hero starts with current equal to base;
        // recoverHP starts at 0 and the i columns follow.
        DataController.ListHeroStat = dataStatHr.Select(x => HeroStat.Create(x.id, x.curAtk, x.curHP, x.curArmor, x.curAtkSpeed, x.curSpeed, x.curArmorPene, x.curCrit, x.curDodge, x.curTimecd, x.curAntiMagic, x.curAtk, x.curHP, x.curArmor, x.curAtkSpeed, x.curSpeed, x.curArmorPene, x.curCrit, x.curDodge, x.curTimecd, x.curAntiMagic, x.curEnergy, 0, x.iAtk, x.iHP, x.iArmor, x.iAtkSpeed, x.iSpeed, x.iCrit, x.iDodge, x.iTimecd, x.iAntiMagic, x.iEnergy)).ToList();
        // Arguments follow EnemiesStat.Create's own parameter order, in which curCrit and curDodge
        // come before curArmorPene.
        DataController.ListStatEnemies = dataStatEnemies.Select(x => EnemiesStat.Create(x.id, x.curAtk, x.curHP, x.curArmor, x.curAtkSpeed, x.curSpeed, x.curCrit, x.curDodge, x.curArmorPene, x.curTimecd, x.curAntiMagic, x.iAtk, x.iHP, x.iArmor, x.iAtkSpeed, x.iSpeed, x.iCrit, x.iDodge, x.iTimecd, x.iAntiMagic, x.TimeAtk, x.percentMove)).ToList();
        // Per hero id, the B, A and S values for attack, then hp, then armor.
        DataController.ListHeroAttribute = dataAttributeHeroes.Select(x => HeroAttribute.Create(x.id, x.iatkB, x.iatkA, x.iatkS, x.ihpB, x.ihpA, x.ihpS, x.iarmorB, x.iarmorA, x.iarmorS)).ToList();
        DataController.ListHeroQualityAttribute = dataQualityAttribute.Select(x => HeroQualityAttribute.Create(x.id, x.quality, x.levelquality, x.attack, x.armor, x.hp, x.atkSpeed, x.speed, x.crit, x.dodge)).ToList();
        // First-run progress; SaveGameController.LoadGame replaces these with the saved lists. The first hero has the
        // skill that the tutorial battle teaches, which it takes away when it ends (UIGamePlayTest.TutorialSweatSay).
        DataController.ListHeroInfo = dataStatHr.Select(x => HeroInfo.Create(x.id, 1, x.curEnergy, 0, 0, 0, x.id == 0 ? new[] { 1, 0, 0, 0, 0, 0 } : new int[6])).ToList();
        // Only type-0 rows with star 0 enter the main mission list; every type-1 row becomes a
        // daily mission tagged typeMission 1, and rows of any other type appear in neither list.
        DataController.ListMissionSystem = dataMission.Where(x => x.type == 0 && x.star == 0).Select(x => new MissionMain { idMission = x.id }).ToList();
        DataController.ListMissionDaily = dataMission.Where(x => x.type == 1).Select(x => new MissionMain { idMission = x.id, typeMission = 1 }).ToList();
    }

    /// <summary>
    /// Splits all eight assets before any parsing, so every grid exists by the time Awake's GetData
    /// calls read it; the grids stay in the public fields afterwards.
    /// </summary>
    private void LoadDataGame()
    {
        gridDataMission = SplitCsvGrid(csvDataMission.text);
        gridDataItems = SplitCsvGrid(csvDataItems.text);
        gridDataSpawn = SplitCsvGrid(csvDataSpawn.text);
        gridDataStage = SplitCsvGrid(csvDataStage.text);

        gridDataStatHero = SplitCsvGrid(csvDataStatHero.text);
        gridDataStatEnemies = SplitCsvGrid(csvDataStatEnemies.text);
        gridDataAttributeHeroes = SplitCsvGrid(csvDataAttributeHeroes.text);
        gridDataQualityAttribute = SplitCsvGrid(csvDataQualityAttribute.text);
    }

    /// <summary>
    /// Columns 0 to 6 are integers passed in DataMission's constructor order (id, star, type,
    /// type2, idBonus, bonus, maxProgress), and column 7 is the icon name taken as text, null if
    /// the row has fewer than eight cells.
    /// </summary>
    public DataMission[] GetDataMission()
    {
        List<DataMission> result = new List<DataMission>();
        // The bound is the grid's row upper bound, which equals the number of text lines, so i
        // covers every line after the header. For text with a header, two data lines and a final
        // newline, Split gives four lines, the last one empty, so i takes 1 to 3 and row 3 is
        // dropped by the check below.
        for (int i = 1; i < gridDataMission.GetUpperBound(1); i++)
        {
            // Skips lines that produced no cells (an empty line) or whose first cell is empty,
            // such as a line starting with a comma or holding only a carriage return.
            if (gridDataMission[0, i] != null && gridDataMission[0, i] != string.Empty)
            {
                // int.Parse uses the current culture with no fallback: a non-numeric cell throws
                // FormatException and a missing one ArgumentNullException, ending the whole load.
                DataMission dataMission = new DataMission(int.Parse(gridDataMission[0, i]), int.Parse(gridDataMission[1, i]), int.Parse(gridDataMission[2, i]), int.Parse(gridDataMission[3, i]), int.Parse(gridDataMission[4, i]), int.Parse(gridDataMission[5, i]), int.Parse(gridDataMission[6, i]), (gridDataMission[7, i]));

                result.Add(dataMission);
            }
        }
        return result.ToArray();
    }

    public Items[] GetDataItems()
    {
        List<Items> result = new List<Items>();
        for (int i = 1; i < gridDataItems.GetUpperBound(1); i++)
        {
            if (gridDataItems[0, i] != null && gridDataItems[0, i] != string.Empty)
            {
                // Thirty columns in the Items constructor's order. Columns 7, 8, 12 and 13 are
                // floats; dodge (9), atkspeed (10), speed (11), critdamage (14), levelWear (23),
                // priceSell (26) and priceCraft (29) go through int.Parse, so a value like 1.5
                // there throws. Columns 4, 15 to 22, 24, 25, 27 and 28 stay as text.
                Items item = new Items(int.Parse(gridDataItems[0, i]), int.Parse(gridDataItems[1, i]), int.Parse(gridDataItems[2, i]), int.Parse(gridDataItems[3, i]), (gridDataItems[4, i]), int.Parse(gridDataItems[5, i]), int.Parse(gridDataItems[6, i]), float.Parse(gridDataItems[7, i], CultureInfo.InvariantCulture), float.Parse(gridDataItems[8, i], CultureInfo.InvariantCulture), int.Parse(gridDataItems[9, i]), int.Parse(gridDataItems[10, i]), int.Parse(gridDataItems[11, i]), float.Parse(gridDataItems[12, i], CultureInfo.InvariantCulture), float.Parse(gridDataItems[13, i], CultureInfo.InvariantCulture), int.Parse(gridDataItems[14, i]), (gridDataItems[15, i]), (gridDataItems[16, i]), (gridDataItems[17, i]), (gridDataItems[18, i]), (gridDataItems[19, i]), (gridDataItems[20, i]), (gridDataItems[21, i]), (gridDataItems[22, i]), int.Parse(gridDataItems[23, i]), (gridDataItems[24, i]), (gridDataItems[25, i]), int.Parse(gridDataItems[26, i]), (gridDataItems[27, i]), (gridDataItems[28, i]), int.Parse(gridDataItems[29, i]));

                result.Add(item);
            }
        }
        return result.ToArray();
    }

    public SpawnEnemiesStg[] GetDataSpawns()
    {
        List<SpawnEnemiesStg> result = new List<SpawnEnemiesStg>();
        for (int i = 1; i < gridDataSpawn.GetUpperBound(1); i++)
        {
            if (gridDataSpawn[0, i] != null && gridDataSpawn[0, i] != string.Empty)
            {
                // Eighteen columns: 13 and 15 to 17 are kept as text, and every other column must
                // be an integer.
                SpawnEnemiesStg item = new SpawnEnemiesStg(int.Parse(gridDataSpawn[0, i]), int.Parse(gridDataSpawn[1, i]), int.Parse(gridDataSpawn[2, i]), int.Parse(gridDataSpawn[3, i]), int.Parse(gridDataSpawn[4, i]), int.Parse(gridDataSpawn[5, i]), int.Parse(gridDataSpawn[6, i]), int.Parse(gridDataSpawn[7, i]), int.Parse(gridDataSpawn[8, i]), int.Parse(gridDataSpawn[9, i]), int.Parse(gridDataSpawn[10, i]), int.Parse(gridDataSpawn[11, i]), int.Parse(gridDataSpawn[12, i]), (gridDataSpawn[13, i]), int.Parse(gridDataSpawn[14, i]), (gridDataSpawn[15, i]),(gridDataSpawn[16, i]), (gridDataSpawn[17, i]));
                result.Add(item);
            }
        }
        return result.ToArray();
    }

    public StageData[] GetDataStage()
    {
        List<StageData> result = new List<StageData>();
        for (int i = 1; i < gridDataStage.GetUpperBound(1); i++)
        {
            if (gridDataStage[0, i] != null && gridDataStage[0, i] != string.Empty)
            {
                // Five integer columns per stage row.
                StageData item = new StageData(int.Parse(gridDataStage[0, i]), int.Parse(gridDataStage[1, i]), int.Parse(gridDataStage[2, i]), int.Parse(gridDataStage[3, i]), int.Parse(gridDataStage[4, i]));

                result.Add(item);
            }
        }
        // Writes the stage row count to the Unity console on every load.
        Debug.Log(result.Count);
        return result.ToArray();
    }

    public StatHeroes[] GetDataStatHero()
    {
        List<StatHeroes> result = new List<StatHeroes>();
        for (int i = 1; i < gridDataStatHero.GetUpperBound(1); i++)
        {
            if (gridDataStatHero[0, i] != null && gridDataStatHero[0, i] != string.Empty)
            {
                // Columns 0 and 1 are integers and columns 2 to 21 floats, twenty-two in all.
                StatHeroes item = new StatHeroes(int.Parse(gridDataStatHero[0, i]), int.Parse(gridDataStatHero[1, i]), float.Parse(gridDataStatHero[2, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatHero[3, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatHero[4, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatHero[5, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatHero[6, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatHero[7, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatHero[8, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatHero[9, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatHero[10, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatHero[11, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatHero[12, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatHero[13, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatHero[14, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatHero[15, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatHero[16, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatHero[17, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatHero[18, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatHero[19, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatHero[20, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatHero[21, i], CultureInfo.InvariantCulture));
                result.Add(item);
            }
        }
        return result.ToArray();
    }

    public StatEnemies[] GetDataStatEnemies()
    {
        List<StatEnemies> result = new List<StatEnemies>();
        for (int i = 1; i < gridDataStatEnemies.GetUpperBound(1); i++)
        {
            if (gridDataStatEnemies[0, i] != null && gridDataStatEnemies[0, i] != string.Empty)
            {
                // Column 2 is kept as a string; every column after 3 must parse as a float.
                // float.Parse uses the invariant culture, so the tables' dot decimals read the same
                // on every device locale.
                StatEnemies item = new StatEnemies(int.Parse(gridDataStatEnemies[0, i]), int.Parse(gridDataStatEnemies[1, i]), (gridDataStatEnemies[2, i]), int.Parse(gridDataStatEnemies[3, i]), float.Parse(gridDataStatEnemies[4, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatEnemies[5, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatEnemies[6, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatEnemies[7, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatEnemies[8, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatEnemies[9, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatEnemies[10, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatEnemies[11, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatEnemies[12, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatEnemies[13, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatEnemies[14, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatEnemies[15, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatEnemies[16, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatEnemies[17, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatEnemies[18, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatEnemies[19, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatEnemies[20, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatEnemies[21, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatEnemies[22, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatEnemies[23, i], CultureInfo.InvariantCulture));
                result.Add(item);
            }
        }
        return result.ToArray();
    }

    public AttributeHeroes[] GetDataAttributeHeroes()
    {
        List<AttributeHeroes> result = new List<AttributeHeroes>();
        for (int i = 1; i < gridDataAttributeHeroes.GetUpperBound(1); i++)
        {
            if (gridDataAttributeHeroes[0, i] != null && gridDataAttributeHeroes[0, i] != string.Empty)
            {
                // Integer id in column 0, then nine float values in columns 1 to 9.
                AttributeHeroes item = new AttributeHeroes(int.Parse(gridDataAttributeHeroes[0, i]), float.Parse(gridDataAttributeHeroes[1, i], CultureInfo.InvariantCulture), float.Parse(gridDataAttributeHeroes[2, i], CultureInfo.InvariantCulture), float.Parse(gridDataAttributeHeroes[3, i], CultureInfo.InvariantCulture), float.Parse(gridDataAttributeHeroes[4, i], CultureInfo.InvariantCulture), float.Parse(gridDataAttributeHeroes[5, i], CultureInfo.InvariantCulture), float.Parse(gridDataAttributeHeroes[6, i], CultureInfo.InvariantCulture), float.Parse(gridDataAttributeHeroes[7, i], CultureInfo.InvariantCulture), float.Parse(gridDataAttributeHeroes[8, i], CultureInfo.InvariantCulture), float.Parse(gridDataAttributeHeroes[9, i], CultureInfo.InvariantCulture));
                result.Add(item);
            }
        }
        return result.ToArray();
    }

    public QualityAttributeHeroes[] GetDataQualityAttribute()
    {
        List<QualityAttributeHeroes> result = new List<QualityAttributeHeroes>();
        for (int i = 1; i < gridDataQualityAttribute.GetUpperBound(1); i++)
        {
            if (gridDataQualityAttribute[0, i] != null && gridDataQualityAttribute[0, i] != string.Empty)
            {
                // Columns 0 to 2 are integers and columns 3 to 9 floats.
                QualityAttributeHeroes item = new QualityAttributeHeroes(int.Parse(gridDataQualityAttribute[0, i]), int.Parse(gridDataQualityAttribute[1, i]), int.Parse(gridDataQualityAttribute[2, i]), float.Parse(gridDataQualityAttribute[3, i], CultureInfo.InvariantCulture), float.Parse(gridDataQualityAttribute[4, i], CultureInfo.InvariantCulture), float.Parse(gridDataQualityAttribute[5, i], CultureInfo.InvariantCulture), float.Parse(gridDataQualityAttribute[6, i], CultureInfo.InvariantCulture), float.Parse(gridDataQualityAttribute[7, i], CultureInfo.InvariantCulture), float.Parse(gridDataQualityAttribute[8, i], CultureInfo.InvariantCulture), float.Parse(gridDataQualityAttribute[9, i], CultureInfo.InvariantCulture));
                result.Add(item);
            }
        }
        return result.ToArray();
    }

    /// <summary>
    /// Finds every cell equal to data by ordinal string comparison and returns one 1×2 array per
    /// hit, holding [0,0] = column and [0,1] = row, in row-by-row order. The list is empty when
    /// nothing matches, and a null data matches the null cells that short lines leave.
    /// </summary>
    public static List<int[, ]> GetIndexData(string data, string[,] grid)
    {
        List<int[, ]> indexResult = new List<int[, ]>();
        int[, ] result;
        // Both upper bounds are used as exclusive limits, which stops the scan before the spare
        // null column and row that SplitCsvGrid adds.
        for (int y = 0; y < grid.GetUpperBound(1); y++)
        {
            for (int x = 0; x < grid.GetUpperBound(0); x++)
            {
                if (grid[x, y] == data)
                {
                    result = new int[1, 2];
                    result[0, 0] = x;
                    result[0, 1] = y;
                    indexResult.Add(result);
                }
            }
        }
        return indexResult;
    }
    /// <summary>
    /// Logs the grid as one text line per row, with each cell followed by '|'. Null cells add
    /// nothing, so a missing cell shows as two bars in a row.
    /// </summary>
    public static void DebugOutputGrid(string[,] grid)
    {
        string textOutput = string.Empty;
        for (int y = 0; y < grid.GetUpperBound(1); y++)
        {
            for (int x = 0; x < grid.GetUpperBound(0); x++)
            {
                textOutput += grid[x, y];
                textOutput += "|";
            }
            textOutput += "\n";
        }
        Debug.Log(textOutput);
    }

    /// <summary>
    /// Makes two passes over the lines. The first parses each line to find the widest row, because
    /// the rectangular array needs its width before it is allocated, and the second parses again
    /// and fills it. For example, lines "a,b" and "c" give width 2, and cell [1,1] stays null.
    /// </summary>
    public static string[,] SplitCsvGrid(string csvText)
    {
        // Splits on '\n' only, so a value cannot hold a line break. A '\r' left by "\r\n" endings
        // stays at the end of the line, where SplitCsvLine keeps it out of the last value but
        // reads it as one extra empty cell.
        string[] lines = csvText.Split("\n"[0]);
        int width = 0;
        for (int i = 0; i < lines.Length; i++)
        {
            string[] row = SplitCsvLine(lines[i]);
            width = Mathf.Max(width, row.Length);
        }
        // Both dimensions get one spare slot, so GetUpperBound(0) equals width and
        // GetUpperBound(1) the line count, which the loops in this class use as exclusive limits.
        string[,] outputGrid = new string[width + 1, lines.Length + 1];
        for (int y = 0; y < lines.Length; y++)
        {
            string[] row = SplitCsvLine(lines[y]);
            for (int x = 0; x < row.Length; x++)
            {
                outputGrid[x, y] = row[x];
                // Undoes CSV quote escaping that SplitCsvLine leaves in place: a field written as
                // "say ""hi""" reaches here as say ""hi"" and is stored as say "hi".
                outputGrid[x, y] = outputGrid[x, y].Replace("\"\"", "\"");
            }
        }
        return outputGrid;
    }
    public static string[] SplitCsvLine(string line)
    {
        // Each match is one field plus its trailing comma, and the field text is the named group
        // x, which ExplicitCapture makes group 1. The alternatives are: an empty field, matched by
        // a lookahead at a comma or line break; a quoted field whose text, without the outer
        // quotes, may hold commas and doubled quotes; or an unquoted run up to the next comma or
        // line break. For example, 1,,"a,b" gives 1, an empty string and a,b.
        return (from Match m in Regex.Matches(line, @"(((?<x>(?=[,\r\n]+))|""(?<x>([^""]|"""")+)""|(?<x>[^,\r\n]+)),?)", RegexOptions.ExplicitCapture) select m.Groups[1].Value).ToArray();
    }
}
