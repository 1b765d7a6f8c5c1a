/*
 * Holds the game's loaded data as static lists shared by all classes, with lookup helpers over
 * them. Each getter scans its list from the start and returns the first entry whose key fields
 * match, or null when none match or the list is empty. Duplicate keys therefore resolve to the
 * earliest entry. The lists start empty and must be filled before any getter can find something.
 */
using System.Collections.Generic;
using UnityEngine;

public class DataController : MonoBehaviour
{
    public static List<InfoTeamSave> ListInfoSave = new List<InfoTeamSave>();
   
    public static List<ItemController> Items = new List<ItemController>();
    public static List<ItemController> ItemBags = new List<ItemController>();
    public static List<ItemController> ItemDropShow = new List<ItemController>();
    public static List<HeroInfo> ListHeroInfo = new List<HeroInfo>();
    public static List<HeroStat> ListHeroStat = new List<HeroStat>();
    public static List<MissionMain> ListMissionSystem = new List<MissionMain>();
    public static List<MissionMain> ListMissionDaily = new List<MissionMain>();
    public static List<StageInfo> ListStageInfo = new List<StageInfo>();
    public static List<ItemsRefresh> ListItemRefresh = new List<ItemsRefresh>();
    public static List<ItemsRefresh> ListItemChaoGate= new List<ItemsRefresh>();
    public static List<PotionController> ListPotion = new List<PotionController>();
    public static List<int> ListNewMonster = new List<int>();
    public static List<SpawnEnemiesStg> ListDataSpawnEnemies = new List<SpawnEnemiesStg>();
    public static List<EnemiesStat> ListStatEnemies = new List<EnemiesStat>();
    public static List<HeroAttribute> ListHeroAttribute = new List<HeroAttribute>();
    public static List<HeroQualityAttribute> ListHeroQualityAttribute = new List<HeroQualityAttribute>();

    public static EnemiesStat GetStatEnemiesByID(int id)
    {
        EnemiesStat mission = null;
        for (int i = 0; i < ListStatEnemies.Count; i++)
        {
            if (ListStatEnemies[i].id == id)
            {
                mission = ListStatEnemies[i];
                break;
            }
        }
        return mission;
    }

    public static MissionMain GetMissionMainByID(int id)
    {
        MissionMain mission = null;
        // IDs below 1000 are looked up in the system mission list, and 1000 or above in the daily
        // list. So 999 and 1000 come from different lists, and an ID present only in the other
        // list returns null.
        if(id < 1000)
        {
            for (int i = 0; i < ListMissionSystem.Count; i++)
            {
                if (ListMissionSystem[i].idMission == id)
                {
                    mission = ListMissionSystem[i];
                    break;
                }
            }
        }
        else
        {
            for (int i = 0; i < ListMissionDaily.Count; i++)
            {
                if (ListMissionDaily[i].idMission == id)
                {
                    mission = ListMissionDaily[i];
                    break;
                }
            }
        }
        return mission;
    }

    /// <summary>
    /// Matches the spawn entry's id against the stage ID passed in.
    /// </summary>
    public static SpawnEnemiesStg GetStageInfoSpawnByIDStage(int id)
    {
        SpawnEnemiesStg _sta = null;
        for (int i = 0; i < ListDataSpawnEnemies.Count; i++)
        {
            if (ListDataSpawnEnemies[i].id == id)
            {
                _sta = ListDataSpawnEnemies[i];
                break;
            }
        }
        return _sta;
    }

    /// <summary>
    /// Matches on idStage rather than id.
    /// </summary>
    public static StageInfo GetStageInfoByIDStage(int id)
    {
        StageInfo _sta = null;
        for (int i = 0; i < ListStageInfo.Count; i++)
        {
            if(ListStageInfo[i].idStage == id)
            {
                _sta = ListStageInfo[i];
                break;
            }
        }
        return _sta;
    }

    public static HeroInfo GetHeroByID(int id)
    {
        HeroInfo _hero = null;
        for (int i = 0; i < ListHeroInfo.Count; i++)
        {
            if (ListHeroInfo[i].id == id)
            {
                _hero = ListHeroInfo[i];
                break;
            }
        }
        return _hero;
    }

    public static HeroStat GetStatHeroByID(int id)
    {
        HeroStat _hero = null;
        for (int i = 0; i < ListHeroStat.Count; i++)
        {
            if (ListHeroStat[i].id == id)
            {
                _hero = ListHeroStat[i];
                break;
            }
        }
        return _hero;
    }

    public static HeroAttribute GetAttributeHeroByID(int id)
    {
        HeroAttribute _hero = null;
        for (int i = 0; i < ListHeroAttribute.Count; i++)
        {
            if (ListHeroAttribute[i].id == id)
            {
                _hero = ListHeroAttribute[i];
                break;
            }
        }
        return _hero;
    }

    /// <summary>
    /// All three of id, quality and levelquality must match. For example, a search for id 5,
    /// quality 2, level 3 skips an entry with id 5, quality 2, level 1.
    /// </summary>
    public static HeroQualityAttribute GetQualityAttributeHeroByID(int id, int quality, int levelquality)
    {
        HeroQualityAttribute _hero = null;
        for (int i = 0; i < ListHeroQualityAttribute.Count; i++)
        {
            if (ListHeroQualityAttribute[i].id == id && ListHeroQualityAttribute[i].quality == quality && ListHeroQualityAttribute[i].levelquality == levelquality)
            {
                _hero = ListHeroQualityAttribute[i];
                break;
            }
        }
        return _hero;
    }

    /// <summary>
    /// Searches the ItemBags list, not the Items catalogue, matching on ItemID.
    /// </summary>
    public static ItemController GetListItemByID(int id)
    {
        ItemController _item = null;
        for (int i = 0; i < ItemBags.Count; i++)
        {
            if (ItemBags[i].ItemID == id)
            {
                _item = ItemBags[i];
                break;
            }
        }
        return _item;
    }

    /// <summary>
    /// Searches the Items catalogue. For type 0 the hero ID must also match, so one entry per hero
    /// can share type, level and colour. For other types _heroID is ignored, and the first entry
    /// with matching type, level and colour is returned.
    /// </summary>
    public static ItemController GetInfoItemBytype(int _type, int _levelID, int _color, int _heroID)
    {
        ItemController Item = null;
        for(int i = 0; i < Items.Count; i++)
        {
            if (_type == 0)
            {
                if (Items[i].type == _type && Items[i].levelID == _levelID && Items[i].colour == _color && Items[i].heroID == _heroID)
                {
                    Item = Items[i];
                    break;
                }
            }
            else
            {
                if (Items[i].type == _type && Items[i].levelID == _levelID && Items[i].colour == _color)
                {
                    Item = Items[i];
                    break;
                }
            }
        }
        return Item;
    }
    
}
