using System;
using DG.Tweening;
using Obreria;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Main scene hub: opens the menu screens and dialogs under pointMid, leaves for the map,
/// Dead City and Chaos Gate, and keeps the avatar, the red dots and the tutorial hand current.
/// </summary>
public class MainController : MonoBehaviour
{
    /// <summary>
    /// Progress of these missions is set from the owned heroes, not counted by events.
    /// </summary>
    private const int MissionHaveHeroes = 62;
    private const int MissionLevelHero = 63;

    public Transform pointMid;
    /// <summary>
    /// The main map, slid away while a menu screen is open.
    /// </summary>
    public RectTransform map;
    public Image avatar;
    public GameObject pointRedMission, pointRedHero, pointRedInven;
    /// <summary>
    /// The menu buttons by BtnBack id, and the start button; the tutorial hand points at them.
    /// </summary>
    public Transform[] btnSystem;
    public Transform btnStart;

    private void Start()
    {
        SetAvatar();
        SetPointRed();
        SetPointRedHero();
        SetPointRedInven();
        SetMissionHaveHeroes();
        SetMissionlevelHero();
        // No tutorial overlay survives a scene load, so the sub-step starts again at 0.
        GameManager.TutorialNoSave = 0;
        SetTutorial();
    }

    /// <summary>
    /// Opens a menu screen: 0 heroes, 1 talent tree, 2 shop, 3 inventory, 4 missions, 5 Dead City,
    /// 6 summon, 7 lucky wheel, 8 craft and upgrade, 9 profile. The screen calls OnMoveMap when it
    /// closes.
    /// </summary>
    public void BtnBack(int id)
    {
        switch (id)
        {
            case 0:
                SystemHeroController hero = Open<SystemHeroController>("SelectMap/systemHero");
                hero._Main = this;
                hero.pointParent = pointMid;
                break;
            case 1:
                SystemSkillTreeController skillTree = Open<SystemSkillTreeController>("SelectMap/systemSkillTree");
                skillTree._Main = this;
                skillTree.pointParent = pointMid;
                break;
            case 2:
                SystemShopController shop = Open<SystemShopController>("SelectMap/systemShop");
                shop._Main = this;
                shop.pointParent = pointMid;
                break;
            case 3:
                SystemShopInventory inventory = Open<SystemShopInventory>("SelectMap/systemInventory");
                inventory._Main = this;
                inventory.pointParent = pointMid;
                break;
            case 4:
                Open<SystemMissionController>("SelectMap/systemMission")._Main = this;
                break;
            case 5:
                DeadCityController deadCity = Open<DeadCityController>("SelectMap/DeadCity");
                deadCity._Main = this;
                deadCity.pointParent = pointMid;
                break;
            case 6:
                SummonController summon = Open<SummonController>("SelectMap/systemSummon");
                summon._Main = this;
                summon.pointParent = pointMid;
                break;
            case 7:
                Open<LuckyCircle>("SelectMap/LuckyCircle")._Main = this;
                break;
            case 8:
                SystemCraftAndUpgrade craft = Open<SystemCraftAndUpgrade>("SelectMap/systemCraftAndUpgrade");
                craft._Main = this;
                craft.pointParent = pointMid;
                break;
            case 9:
                Open<InfoCharacterController>("SelectMap/InfoCharacter")._Main = this;
                break;
        }
        map.DOAnchorPosY(-1200f, 0.25f).SetEase(Ease.Linear);
    }

    /// <summary>
    /// Slides the main map back in once a menu screen has closed.
    /// </summary>
    public void OnMoveMap()
    {
        map.DOAnchorPosY(0f, 0.25f).SetEase(Ease.Linear);
    }

    /// <summary>
    /// Closes the walls and goes to the map and stage picker.
    /// </summary>
    public void OnclickStart()
    {
        Open<LoadingFlashController>("SelectMap/LoadingFlash").type = 0;
    }

    /// <summary>
    /// The Chaos Gate lobby needs an online account; without one the login dialog comes first and
    /// calls this again once signed in.
    /// </summary>
    public void OnclickChaoGate()
    {
        if ((int)GameManager.isLogin == 2 || (int)GameManager.isLogin == 3)
        {
            Open<ChaoGateController>("SelectMap/ChaoGate").pointParent = pointMid;
        }
        else
        {
            LoginDialog login = Open<LoginDialog>("LoginDialog");
            login._main = this;
            login._parent = pointMid.gameObject;
            login.typeLogin = 1;
        }
    }

    /// <summary>
    /// Opens the login event (daily rewards).
    /// </summary>
    public void OnclickEvent()
    {
        Open<DailyRewards>("SelectMap/DailyRewards");
    }

    /// <summary>
    /// Opens the follow-the-page reward dialog.
    /// </summary>
    public void OnclickSocial()
    {
        Open<DialogSocial>("DialogSocial");
    }

    /// <summary>
    /// Opens the settings dialog; its language dialog opens under the same pointMid.
    /// </summary>
    public void OnclickSetting()
    {
        Open<SystemSettingController>("UIGP/systemSetting").pointMid = pointMid;
    }

    /// <summary>
    /// Opens the daily collect (the coins that build up with play time).
    /// </summary>
    public void OnclickDailyCollect()
    {
        Open<DailyCollectDialog>("SelectMap/DailyCollect");
    }

    public void SetAvatar()
    {
        avatar.sprite = Resources.Load<Sprite>("ImageAvatar/ava" + GameManager.idAvatar);
        avatar.SetNativeSize();
    }

    /// <summary>
    /// Red dot on the missions button while a system mission, or one of today's daily missions,
    /// can be claimed.
    /// </summary>
    public void SetPointRed()
    {
        bool claimable = DataController.ListMissionSystem.Exists(IsClaimable)
            || DataController.ListMissionDaily.Exists(m => m.starMission < 1 && Array.IndexOf(GameManager.idMissionDaily, m.idMission) >= 0 && IsClaimable(m));
        pointRedMission.SetActive(claimable);
    }

    private static bool IsClaimable(MissionMain mission)
    {
        DataMission data = Array.Find(CSVReader.dataMission, x => x.id == mission.idMission && x.star == mission.starMission);
        return data != null && mission.progress >= data.maxprogress;
    }

    /// <summary>
    /// Red dot on the heroes button while an owned hero has skill points to spend.
    /// </summary>
    public void SetPointRedHero()
    {
        pointRedHero.SetActive(DataController.ListHeroInfo.Exists(h => GameManager.levelHero[h.id] > 0 && h.pointLevel > 0));
    }

    /// <summary>
    /// Red dot on the inventory button while a bag item fits an empty slot of an owned hero who
    /// has the level for it.
    /// </summary>
    public void SetPointRedInven()
    {
        pointRedInven.SetActive(DataController.ItemBags.Exists(item => item.isUse == -1 && item.type != 2 && CanWear(item)));
    }

    private static bool CanWear(ItemController item)
    {
        for (int hero = 0; hero < GameManager.levelHero.Length; hero++)
        {
            if (GameManager.levelHero[hero] > 0 && GameManager.levelHero[hero] >= item.requied
                && !DataController.ItemBags.Exists(worn => worn.isUse == hero && worn.type == item.type))
            {
                return true;
            }
        }
        return false;
    }

    public void SetMissionHaveHeroes()
    {
        int owned = 0;
        foreach (int level in GameManager.levelHero)
        {
            if (level > 0)
            {
                owned++;
            }
        }
        SetMissionProgress(MissionHaveHeroes, owned);
    }

    public void SetMissionlevelHero()
    {
        int highest = 0;
        foreach (int level in GameManager.levelHero)
        {
            highest = Mathf.Max(highest, level);
        }
        SetMissionProgress(MissionLevelHero, highest);
    }

    private static void SetMissionProgress(int idMission, int progress)
    {
        MissionMain mission = DataController.GetMissionMainByID(idMission);
        if (mission != null)
        {
            mission.progress = progress;
        }
    }

    /// <summary>
    /// At the start of a Main tutorial step the hand points at the button to press next: the
    /// inventory (step 2), the heroes (3), start (1, 4, 5, 6), the talent tree (7) or summon (20).
    /// </summary>
    public void SetTutorial()
    {
        Transform target = null;
        switch ((int)GameManager.Tutorial)
        {
            case 2:
                target = btnSystem[3];
                break;
            case 3:
                target = btnSystem[0];
                break;
            case 1:
            case 4:
            case 5:
            case 6:
                target = btnStart;
                break;
            case 7:
                target = btnSystem[1];
                break;
            case 20:
                target = btnSystem[6];
                break;
        }
        if (target == null)
        {
            return;
        }
        GameObject tu = Instantiate(Resources.Load("Tutorial")) as GameObject;
        tu.transform.SetParent(pointMid);
        tu.transform.localScale = Vector3.one;
        tu.transform.position = target.position;
        tu.GetComponent<TutorialController>()._Object = gameObject;
    }

    private T Open<T>(string path) where T : Component
    {
        GameObject child = Instantiate(Resources.Load(path)) as GameObject;
        child.transform.SetParent(pointMid);
        child.transform.localScale = Vector3.one;
        child.transform.localPosition = Vector3.zero;
        child.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
        child.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        return child.GetComponent<T>();
    }
}
