/*
 * Keeps the player's progress in device preferences and moves it between there and the static
 * fields of GameManager and DataController. The single persistent instance loads everything on its
 * first Awake, or writes a default save on first run, and then SaveGame runs again on pause, on
 * quit and when the Loading scene opens. Scalars and JSON-encoded lists go through ObscuredPrefs,
 * while int arrays go through PlayerPrefsX and are merged on load with the lengths of the current
 * defaults. After loading, time stamps and daily state are filled in or rolled over, and the
 * time-cheat check reruns at start and whenever the app regains focus. Separate coroutines post
 * the profile and pending comment votes to a web server and act on a reply of "1".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DarkTonic.MasterAudio;
using System.Linq;
using DG.Tweening;
using CodeStage.AntiCheat.Detectors;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Scene-independent component: the first instance survives scene changes and owns loading, saving,
/// the daily counter and the server uploads, while most of its saving and loading work is static so
/// other code can call SaveGame and NewDay directly.
/// </summary>
public class SaveGameController : MonoBehaviour
{
    /// <summary>
    /// Set only by the first Awake to run; any later copy sees it already assigned and destroys
    /// itself.
    /// </summary>
    public static SaveGameController Instance { get; private set; }
    /// <summary>
    /// Duplicates return before GameLaunch, so loading from preferences happens once per process,
    /// not once per scene that contains this component.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            // Passing the component keeps its whole GameObject alive across scene loads.
            DontDestroyOnLoad(this);
        }
        else if (this != Instance)
        {
            Destroy(this.gameObject);
            return;
        }
        GameLaunch();
    }
    // Use this for initialization
    void Start()
    {
        // The first check runs here, after Awake has loaded the save; later checks come from
        // OnApplicationFocus.
        StartCoroutine(CheckTimeCheat());
    }
    /// <summary>
    /// Sets the shared DetectedCheatController.isCheatTime flag from the detector's last result,
    /// and does nothing if no detector exists or a check is already in progress, so overlapping
    /// focus events start no second check.
    /// </summary>
    private IEnumerator CheckTimeCheat()
    {
        if (TimeCheatingDetector.Instance != null && !TimeCheatingDetector.Instance.IsCheckingForCheat)
        {
            // launch check process and wait for it's result if previous was finished
            yield return TimeCheatingDetector.Instance.ForceCheckEnumerator();

            // The detector is looked up again after the wait because it can be gone by the time
            // the forced check finishes.
            if (TimeCheatingDetector.Instance != null)
            {
                // Any error kind other than NoError marks the time as cheated, and a later clean
                // check clears the flag again.
                if (TimeCheatingDetector.Instance.LastError != TimeCheatingDetector.ErrorKind.NoError)
                {
                    // time cheating happened
                    DetectedCheatController.isCheatTime = true;
                    Debug.Log("Cheating" + TimeCheatingDetector.Instance.LastError.ToString());
                }
                else
                {
                    Debug.Log(" Not Cheating" + TimeCheatingDetector.Instance.LastError.ToString());
                    DetectedCheatController.isCheatTime = false;
                }
            }
            else
            {
                yield return null;
            }
        }
    }
    /// <summary>
    /// Regaining focus re-runs the time check, so changing the device clock while the game is in
    /// the background is seen on return; losing focus does nothing.
    /// </summary>
    void OnApplicationFocus(bool focus)
    {
        if (focus)
        { StartCoroutine(CheckTimeCheat()); }
        else
        {
        }
    }
    /// <summary>
    /// Saves when the app is sent to the background, since mobile platforms may end a paused app
    /// without calling OnApplicationQuit.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            // No save is made while the LoadingFirst scene is active.
            if (SceneManager.GetActiveScene().name != "LoadingFirst")
            {
                SaveGame();
            }
        }
        else
        {
        } 
    }
    /// <summary>
    /// Called once, from the surviving instance's Awake.
    /// </summary>
    void GameLaunch()
    {
        // A missing FirstGame key means no save exists yet, so the current GameManager and
        // DataController defaults are written out as the first save before the flag is set.
        if (!ObscuredPrefs.HasKey("FirstGame"))
        {
            SaveGame();
            ObscuredPrefs.SetInt("FirstGame", 1);
            ObscuredPrefs.Save();
            // First run gets no LoadGame call, so the time stamps and daily rollover are set up
            // here instead.
            FixTime();
        }
        else
        {
            // LoadGame runs FixTime itself at its end.
            LoadGame();
        }
    }
    void OnApplicationQuit()
    {
        SaveGame();
    }
    /// <summary>
    /// Reads each stored value back into its static field, and every read is guarded so that a key
    /// absent from an older save leaves the field at its built-in default.
    /// </summary>
    private void LoadGame()
    {
        // Keys here must match those written by SaveGame exactly; a renamed key silently falls
        // back to the default.
        if (ObscuredPrefs.HasKey("key_sound"))
        {
            GameManager.key_sound = ObscuredPrefs.GetFloat("key_sound");
        }
        if (ObscuredPrefs.HasKey("key_music"))
        {
            GameManager.key_music = ObscuredPrefs.GetFloat("key_music");
        }
        if (ObscuredPrefs.HasKey("key_dailyDungeon"))
        {
            GameManager.key_dailyDungeon = ObscuredPrefs.GetInt("key_dailyDungeon");
        }
        if (ObscuredPrefs.HasKey("Tutorial"))
        {
            GameManager.Tutorial = ObscuredPrefs.GetInt("Tutorial");
        }
        if (ObscuredPrefs.HasKey("key_UnlockMap"))
        {
            GameManager.key_UnlockMap = ObscuredPrefs.GetInt("key_UnlockMap");
        }
        if (ObscuredPrefs.HasKey("key_mapExtension"))
        {
            GameManager.key_mapExtension = ObscuredPrefs.GetInt("key_mapExtension");
        }
        if (ObscuredPrefs.HasKey("countList"))
        {
            GameManager.countList = ObscuredPrefs.GetInt("countList");
        }
        if (ObscuredPrefs.HasKey("totalCoin"))
        {
            GameManager.totalCoin = ObscuredPrefs.GetInt("totalCoin");
        }
        if (ObscuredPrefs.HasKey("totalGem"))
        {
            GameManager.totalGem = ObscuredPrefs.GetInt("totalGem");
        }
        if (ObscuredPrefs.HasKey("totalCoinChao"))
        {
            GameManager.totalCoinChao = ObscuredPrefs.GetInt("totalCoinChao");
        }
        if (ObscuredPrefs.HasKey("totalPointTeam"))
        {
            GameManager.totalPointTeam = ObscuredPrefs.GetInt("totalPointTeam");
        }
        if (ObscuredPrefs.HasKey("totalStone"))
        {
            GameManager.totalStone = ObscuredPrefs.GetInt("totalStone");
        }
        if (ObscuredPrefs.HasKey("totalEnergy"))
        {
            GameManager.totalEnergy = ObscuredPrefs.GetInt("totalEnergy");
        }
        if(ObscuredPrefs.HasKey("totalTicket"))
        {
            GameManager.totalTicket = ObscuredPrefs.GetInt("totalTicket");
        }
        if(ObscuredPrefs.HasKey("totalAncientToken"))
        {
            GameManager.totalAncientToken = ObscuredPrefs.GetInt("totalAncientToken");

        }
        if(ObscuredPrefs.HasKey("totalSlotBag"))
        {
            GameManager.totalSlotBag = ObscuredPrefs.GetInt("totalSlotBag");

        }
        if (ObscuredPrefs.HasKey("levelTeam"))
        {
            GameManager.levelTeam = ObscuredPrefs.GetInt("levelTeam");
        }
        if (ObscuredPrefs.HasKey("expTeam"))
        {
            GameManager.expTeam = ObscuredPrefs.GetInt("expTeam");
        }
        if (ObscuredPrefs.HasKey("key_stageEasy"))
        {
            GameManager.key_stageEasy = ObscuredPrefs.GetInt("key_stageEasy");
        }
        if (ObscuredPrefs.HasKey("key_stageHard"))
        {
            GameManager.key_stageHard = ObscuredPrefs.GetInt("key_stageHard");
        }
        if (ObscuredPrefs.HasKey("key_stageHell"))
        {
            GameManager.key_stageHell = ObscuredPrefs.GetInt("key_stageHell");
        }
        if (ObscuredPrefs.HasKey("maxHeroBattle"))
        {
            GameManager.maxHeroBattle = ObscuredPrefs.GetInt("maxHeroBattle");
        }
        if (ObscuredPrefs.HasKey("countRefreshChaoGate"))
        {
            GameManager.countRefreshChaoGate = ObscuredPrefs.GetInt("countRefreshChaoGate");
        }
        if (ObscuredPrefs.HasKey("countStart"))
        {
            GameManager.countStart = ObscuredPrefs.GetInt("countStart");
        }
        if (ObscuredPrefs.HasKey("countDropItem"))
        {
            GameManager.countDropItem = ObscuredPrefs.GetInt("countDropItem");
        }
        if (ObscuredPrefs.HasKey("languageSave"))
        {
            GameManager.languageSave = ObscuredPrefs.GetString("languageSave");
        }
        if (ObscuredPrefs.HasKey("idAvatar"))
        {
            GameManager.idAvatar = ObscuredPrefs.GetInt("idAvatar");
        }
        if (ObscuredPrefs.HasKey("idHrPVP"))
        {
            GameManager.idHrPVP = ObscuredPrefs.GetInt("idHrPVP");
        }
        if (ObscuredPrefs.HasKey("checkItemRefresh"))
        {
            GameManager.checkItemRefresh = ObscuredPrefs.GetInt("checkItemRefresh");
        }
        if (ObscuredPrefs.HasKey("checkItemChaoGate"))
        {
            GameManager.checkItemChaoGate = ObscuredPrefs.GetInt("checkItemChaoGate");
        }
        if (ObscuredPrefs.HasKey("_saveSupportStartGame"))
        {
            GameManager._saveSupportStartGame = ObscuredPrefs.GetInt("_saveSupportStartGame");
        }
        if (ObscuredPrefs.HasKey("_saveDay"))
        {
            GameManager._saveDay = ObscuredPrefs.GetInt("_saveDay");
        }
        if (ObscuredPrefs.HasKey("_saveResetTalent"))
        {
            GameManager._saveResetTalent = ObscuredPrefs.GetInt("_saveResetTalent");
        }
        if (ObscuredPrefs.HasKey("_saveVersion"))
        {
            GameManager._saveVersion = ObscuredPrefs.GetString("_saveVersion");
        }
        if (ObscuredPrefs.HasKey("_saveTime"))
        {
            GameManager._saveTime = ObscuredPrefs.GetString("_saveTime");
        }
        if (ObscuredPrefs.HasKey("_saveTimeSummon"))
        {
            GameManager._saveTimeSummon = ObscuredPrefs.GetString("_saveTimeSummon");
        }
        if (ObscuredPrefs.HasKey("_saveTimeItemShop"))
        {
            GameManager._saveTimeItemShop = ObscuredPrefs.GetString("_saveTimeItemShop");
        }
        if (ObscuredPrefs.HasKey("_saveTimeGoldMine"))
        {
            GameManager._saveTimeGoldMine = ObscuredPrefs.GetString("_saveTimeGoldMine");
        }
        if (ObscuredPrefs.HasKey("_saveTimeSoulMine"))
        {
            GameManager._saveTimeSoulMine = ObscuredPrefs.GetString("_saveTimeSoulMine");
        }
        if (ObscuredPrefs.HasKey("_saveTimeEnergyMine"))
        {
            GameManager._saveTimeEnergyMine = ObscuredPrefs.GetString("_saveTimeEnergyMine");
        }
        if (ObscuredPrefs.HasKey("_saveTimeSmallGemMine"))
        {
            GameManager._saveTimeSmallGemMine = ObscuredPrefs.GetString("_saveTimeSmallGemMine");
        }
        if (ObscuredPrefs.HasKey("_saveTimeBigGemMine"))
        {
            GameManager._saveTimeBigGemMine = ObscuredPrefs.GetString("_saveTimeBigGemMine");
        }
        if (ObscuredPrefs.HasKey("timeCDEnergy"))
        {
            GameManager.timeCDEnergy = ObscuredPrefs.GetInt("timeCDEnergy");
        }
        if (ObscuredPrefs.HasKey("isRate"))
        {
            GameManager.isRate = ObscuredPrefs.GetInt("isRate");
        }
        if (ObscuredPrefs.HasKey("_collectGroup"))
        {
            GameManager._collectGroup = ObscuredPrefs.GetInt("_collectGroup");
        }
        if (ObscuredPrefs.HasKey("_collectFanpage"))
        {
            GameManager._collectFanpage = ObscuredPrefs.GetInt("_collectFanpage");
        }
        // Stored as a float because Update adds frame times to it.
        if (ObscuredPrefs.HasKey("countDailyCollect"))
        {
            GameManager.countDailyCollect = ObscuredPrefs.GetFloat("countDailyCollect");
        }
        if (ObscuredPrefs.HasKey("isLogin"))
        {
            GameManager.isLogin = ObscuredPrefs.GetInt("isLogin");
        }
        if (ObscuredPrefs.HasKey("_saveLoginEvent"))
        {
            GameManager._saveLoginEvent = ObscuredPrefs.GetInt("_saveLoginEvent");
        }
        if (ObscuredPrefs.HasKey("userId"))
        {
            GameManager.userId = ObscuredPrefs.GetString("userId");
        }
        if (ObscuredPrefs.HasKey("userName"))
        {
            GameManager.userName = ObscuredPrefs.GetString("userName");
        }
        // Logs the loaded user name with a Load suffix, paired with the SAve log in SaveGame.
        Debug.Log(GameManager.userName + "Load");
        if (ObscuredPrefs.HasKey("userFBId"))
        {
            GameManager.userFBId = ObscuredPrefs.GetString("userFBId");
        }
        if (ObscuredPrefs.HasKey("userGGId"))
        {
            GameManager.userGGId = ObscuredPrefs.GetString("userGGId");
        }
        // Int arrays are written by PlayerPrefsX rather than ObscuredPrefs, so their presence is
        // tested with PlayerPrefs.HasKey instead.
        if (PlayerPrefs.HasKey("BonusEvent"))
        {
            // Each stored array is merged with the current default array, so slots added to a
            // default keep their default values while existing slots keep the player's values.
            GameManager.BonusEvent = FixIntArrayAfterUpdate(GameManager.BonusEvent, "BonusEvent");
        }
        if (PlayerPrefs.HasKey("dailyCollect"))
        {
            GameManager.dailyCollect = FixIntArrayAfterUpdate(GameManager.dailyCollect, "dailyCollect");
        }
        if (PlayerPrefs.HasKey("_listLikeComment"))
        {
            // The comment-vote lists are stored as arrays, so they are turned into arrays for the
            // merge and back into lists afterwards.
            GameManager._listLikeComment = FixIntArrayAfterUpdate(GameManager._listLikeComment.ToArray(), "_listLikeComment").ToList();
        }
        if (PlayerPrefs.HasKey("_listDislikeComment"))
        {
            GameManager._listDislikeComment = FixIntArrayAfterUpdate(GameManager._listDislikeComment.ToArray(), "_listDislikeComment").ToList();
        }
        if (PlayerPrefs.HasKey("heroesBattle"))
        {
            GameManager.heroesBattle = FixIntArrayAfterUpdate(GameManager.heroesBattle, "heroesBattle");
        }
        if (PlayerPrefs.HasKey("idMissionDaily"))
        {
            GameManager.idMissionDaily = FixIntArrayAfterUpdate(GameManager.idMissionDaily, "idMissionDaily");
        }
        if (PlayerPrefs.HasKey("expHero"))
        {
            GameManager.expHero = FixIntArrayAfterUpdate(GameManager.expHero, "expHero");
        }
        if (PlayerPrefs.HasKey("levelHero"))
        {
            GameManager.levelHero = FixIntArrayAfterUpdate(GameManager.levelHero, "levelHero");
        }
        if (PlayerPrefs.HasKey("levelTalentAtk"))
        {
            GameManager.levelTalentAtk = FixIntArrayAfterUpdate(GameManager.levelTalentAtk, "levelTalentAtk");
        }
        if (PlayerPrefs.HasKey("levelTalentDef"))
        {
            GameManager.levelTalentDef = FixIntArrayAfterUpdate(GameManager.levelTalentDef, "levelTalentDef");
        }
        if (PlayerPrefs.HasKey("levelTalentSupport"))
        {

            GameManager.levelTalentSupport = FixIntArrayAfterUpdate(GameManager.levelTalentSupport, "levelTalentSupport");
        }
        if (PlayerPrefs.HasKey("BonusDailyRewards"))
        {
            GameManager.BonusDailyRewards = FixIntArrayAfterUpdate(GameManager.BonusDailyRewards, "BonusDailyRewards");
        }
        if (PlayerPrefs.HasKey("NumberMaterial"))
        {
            GameManager.NumberMaterial = FixIntArrayAfterUpdate(GameManager.NumberMaterial, "NumberMaterial");
        }
        if (PlayerPrefs.HasKey("MaterialUpgrade"))
        {
            GameManager.MaterialUpgrade = FixIntArrayAfterUpdate(GameManager.MaterialUpgrade, "MaterialUpgrade");
        }
        if (PlayerPrefs.HasKey("MaterialCondition"))
        {
            GameManager.MaterialCondition = FixIntArrayAfterUpdate(GameManager.MaterialCondition, "MaterialCondition");

        }
        if (PlayerPrefs.HasKey("MaterialFragment"))
        {
            GameManager.MaterialFragment = FixIntArrayAfterUpdate(GameManager.MaterialFragment, "MaterialFragment");
        }
        if (PlayerPrefs.HasKey("key_starEasy"))
        {
            GameManager.key_starEasy = FixIntArrayAfterUpdate(GameManager.key_starEasy, "key_starEasy");
        }
        if (PlayerPrefs.HasKey("key_starHard"))
        {
            GameManager.key_starHard = FixIntArrayAfterUpdate(GameManager.key_starHard, "key_starHard");
        }
        if (PlayerPrefs.HasKey("key_starHell"))
        {
            GameManager.key_starHell = FixIntArrayAfterUpdate(GameManager.key_starHell, "key_starHell");
        }
        if (PlayerPrefs.HasKey("bonusEasy"))
        {
            GameManager.bonusEasy = FixIntArrayAfterUpdate(GameManager.bonusEasy, "bonusEasy");
        }
        if (PlayerPrefs.HasKey("bonusHard"))
        {
            GameManager.bonusHard = FixIntArrayAfterUpdate(GameManager.bonusHard, "bonusHard");
        }
        if (PlayerPrefs.HasKey("bonusHell"))
        {
            GameManager.bonusHell = FixIntArrayAfterUpdate(GameManager.bonusHell, "bonusHell");
        }
        if (PlayerPrefs.HasKey("FistBonusGem"))
        {
            GameManager.FistBonusGem = FixIntArrayAfterUpdate(GameManager.FistBonusGem, "FistBonusGem");
        }
        // Object lists are stored as JSON strings written by JsonHelper.ToJson in SaveGame, and
        // each one, when present, replaces the whole DataController list.
        if (ObscuredPrefs.HasKey("ItemBags"))
        {
            string test = ObscuredPrefs.GetString("ItemBags");
            DataController.ItemBags = JsonHelper.FromJson<ItemController>(test).ToList();
        }
        if (ObscuredPrefs.HasKey("ListHeroInfo"))
        {
            string test = ObscuredPrefs.GetString("ListHeroInfo");
            DataController.ListHeroInfo = JsonHelper.FromJson<HeroInfo>(test).ToList();
        }
        if (ObscuredPrefs.HasKey("ListMissionSystem"))
        {
            string test = ObscuredPrefs.GetString("ListMissionSystem");
            DataController.ListMissionSystem = JsonHelper.FromJson<MissionMain>(test).ToList();
        }
        if (ObscuredPrefs.HasKey("ListMissionDaily"))
        {
            string test = ObscuredPrefs.GetString("ListMissionDaily");
            DataController.ListMissionDaily = JsonHelper.FromJson<MissionMain>(test).ToList();
        }
        if (ObscuredPrefs.HasKey("ListItemRefresh"))
        {
            string test = ObscuredPrefs.GetString("ListItemRefresh");
            DataController.ListItemRefresh = JsonHelper.FromJson<ItemsRefresh>(test).ToList();
        }
        if (ObscuredPrefs.HasKey("ListItemChaoGate"))
        {
            string test = ObscuredPrefs.GetString("ListItemChaoGate");
            DataController.ListItemChaoGate = JsonHelper.FromJson<ItemsRefresh>(test).ToList();
        }
        if (ObscuredPrefs.HasKey("ListNewMonster"))
        {
            string test = ObscuredPrefs.GetString("ListNewMonster");
            DataController.ListNewMonster = JsonHelper.FromJson<int>(test).ToList();
        }
        // Runs after every field is loaded, because it tests the loaded time stamps and NewDay
        // uses the loaded daily arrays.
        FixTime();
        // Applies the loaded volumes to MasterAudio; music is scaled down, for example key_music 1
        // gives a playlist volume of about 0.714, while sound is used as is.
        MasterAudio.PlaylistMasterVolume = GameManager.key_music / 1.4f;
        MasterAudio.MasterVolumeLevel = GameManager.key_sound;
    }
    /// <summary>
    /// Returns the stored array extended by the tail of the given array when the given one is
    /// longer, otherwise the stored array unchanged. For example a default of [0,0,0,5,5] and a
    /// stored [3,2,1] give [3,2,1,5,5], while a default of [0,0] and a stored [3,2,1] give [3,2,1],
    /// still longer than the default.
    /// </summary>
    public static int[] FixIntArrayAfterUpdate(int[] array, string keyStore)
    {
        int[] ints;
        // The stored array is read from preferences again at each use rather than once.
        if (array.Length > PlayerPrefsX.GetIntArray(keyStore).Length)
        {
            List<int> _list = new List<int>();
            _list = PlayerPrefsX.GetIntArray(keyStore).ToList();
            // Copying starts at the stored length, so only default slots beyond the saved data are
            // appended.
            for(int i =PlayerPrefsX.GetIntArray(keyStore).Length;i< array.Length;i++)
            {
                _list.Add(array[i]);
            }
            ints = _list.ToArray();
        }
        else
        {
            ints = PlayerPrefsX.GetIntArray(keyStore);
        }
        return ints;
    }
    /// <summary>
    /// Writes every persisted field from GameManager and DataController. The set of keys must stay
    /// in step with LoadGame, and the lists and arrays read here must not be null when it runs,
    /// since it is reached from pause, quit and scene-load events.
    /// </summary>
    public static void SaveGame()
    {
        ObscuredPrefs.SetFloat("key_sound", GameManager.key_sound);
        ObscuredPrefs.SetFloat("key_music", GameManager.key_music);
        ObscuredPrefs.SetInt("key_dailyDungeon", GameManager.key_dailyDungeon);
        ObscuredPrefs.SetInt("Tutorial", GameManager.Tutorial);
        ObscuredPrefs.SetInt("key_UnlockMap", GameManager.key_UnlockMap);
        ObscuredPrefs.SetInt("key_mapExtension", GameManager.key_mapExtension);
        ObscuredPrefs.SetInt("countList", GameManager.countList);
        ObscuredPrefs.SetInt("totalCoin", GameManager.totalCoin);
        ObscuredPrefs.SetInt("totalGem", GameManager.totalGem);
        ObscuredPrefs.SetInt("totalCoinChao", GameManager.totalCoinChao);
        ObscuredPrefs.SetInt("totalPointTeam", GameManager.totalPointTeam);
        ObscuredPrefs.SetInt("totalStone", GameManager.totalStone);
        ObscuredPrefs.SetInt("totalEnergy", GameManager.totalEnergy);
        ObscuredPrefs.SetInt("totalTicket", GameManager.totalTicket);
        ObscuredPrefs.SetInt("totalAncientToken", GameManager.totalAncientToken);
        ObscuredPrefs.SetInt("totalSlotBag", GameManager.totalSlotBag);
        ObscuredPrefs.SetInt("levelTeam", GameManager.levelTeam);
        ObscuredPrefs.SetInt("expTeam", GameManager.expTeam);
        ObscuredPrefs.SetInt("key_stageEasy", GameManager.key_stageEasy);
        ObscuredPrefs.SetInt("key_stageHard", GameManager.key_stageHard);
        ObscuredPrefs.SetInt("key_stageHell", GameManager.key_stageHell);
        ObscuredPrefs.SetInt("maxHeroBattle", GameManager.maxHeroBattle);
        ObscuredPrefs.SetInt("countRefreshChaoGate", GameManager.countRefreshChaoGate);
        ObscuredPrefs.SetInt("countStart", GameManager.countStart);
        ObscuredPrefs.SetInt("countDropItem", GameManager.countDropItem);
        ObscuredPrefs.SetString("languageSave", GameManager.languageSave);
        ObscuredPrefs.SetInt("idAvatar", GameManager.idAvatar);
        ObscuredPrefs.SetInt("idHrPVP", GameManager.idHrPVP);
        ObscuredPrefs.SetInt("checkItemRefresh", GameManager.checkItemRefresh);
        ObscuredPrefs.SetInt("checkItemChaoGate", GameManager.checkItemChaoGate);
        ObscuredPrefs.SetInt("_saveDay", GameManager._saveDay);
        ObscuredPrefs.SetInt("_saveSupportStartGame", GameManager._saveSupportStartGame);
        ObscuredPrefs.SetInt("_saveResetTalent", GameManager._saveResetTalent);
        ObscuredPrefs.SetString("_saveTime", GameManager._saveTime);
        ObscuredPrefs.SetString("_saveTimeItemShop", GameManager._saveTimeItemShop);
        ObscuredPrefs.SetString("_saveTimeSummon", GameManager._saveTimeSummon);
        ObscuredPrefs.SetString("_saveTimeGoldMine", GameManager._saveTimeGoldMine);
        ObscuredPrefs.SetString("_saveTimeEnergyMine", GameManager._saveTimeEnergyMine);
        ObscuredPrefs.SetString("_saveTimeSoulMine", GameManager._saveTimeSoulMine);
        ObscuredPrefs.SetString("_saveTimeSmallGemMine", GameManager._saveTimeSmallGemMine);
        ObscuredPrefs.SetString("_saveTimeBigGemMine", GameManager._saveTimeBigGemMine);
        ObscuredPrefs.SetString("_saveVersion", GameManager._saveVersion);
        ObscuredPrefs.SetInt("timeCDEnergy", GameManager.timeCDEnergy);
        ObscuredPrefs.SetInt("isRate", GameManager.isRate);
        ObscuredPrefs.SetInt("_collectFanpage", GameManager._collectFanpage);
        ObscuredPrefs.SetInt("_collectGroup", GameManager._collectGroup);
        // The double-valued counter is narrowed to float to match the GetFloat in LoadGame.
        ObscuredPrefs.SetFloat("countDailyCollect", (float)GameManager.countDailyCollect);
        ObscuredPrefs.SetInt("isLogin", GameManager.isLogin);
        ObscuredPrefs.SetInt("_saveLoginEvent", GameManager._saveLoginEvent);
        ObscuredPrefs.SetString("userId", GameManager.userId);
        ObscuredPrefs.SetString("userName", GameManager.userName);
        Debug.Log(GameManager.userName + "SAve");
        ObscuredPrefs.SetString("userFBId", GameManager.userFBId);
        ObscuredPrefs.SetString("userGGId", GameManager.userGGId);
        // Arrays are written in full at their current lengths; FixIntArrayAfterUpdate restores any
        // longer defaults on the next load.
        PlayerPrefsX.SetIntArray("BonusEvent", GameManager.BonusEvent);
        PlayerPrefsX.SetIntArray("dailyCollect", GameManager.dailyCollect);
        PlayerPrefsX.SetIntArray("_listLikeComment", GameManager._listLikeComment.ToArray());
        PlayerPrefsX.SetIntArray("_listDislikeComment", GameManager._listDislikeComment.ToArray());
        PlayerPrefsX.SetIntArray("heroesBattle", GameManager.heroesBattle);
        PlayerPrefsX.SetIntArray("idMissionDaily", GameManager.idMissionDaily);
        PlayerPrefsX.SetIntArray("expHero", GameManager.expHero);
        PlayerPrefsX.SetIntArray("levelHero", GameManager.levelHero);
        PlayerPrefsX.SetIntArray("levelTalentAtk", GameManager.levelTalentAtk);
        PlayerPrefsX.SetIntArray("levelTalentDef", GameManager.levelTalentDef);
        PlayerPrefsX.SetIntArray("levelTalentSupport", GameManager.levelTalentSupport);
        PlayerPrefsX.SetIntArray("BonusDailyRewards", GameManager.BonusDailyRewards);
        PlayerPrefsX.SetIntArray("NumberMaterial", GameManager.NumberMaterial);
        PlayerPrefsX.SetIntArray("MaterialUpgrade", GameManager.MaterialUpgrade);
        PlayerPrefsX.SetIntArray("MaterialCondition", GameManager.MaterialCondition);
        PlayerPrefsX.SetIntArray("MaterialFragment", GameManager.MaterialFragment);
        PlayerPrefsX.SetIntArray("key_starEasy", GameManager.key_starEasy);
        PlayerPrefsX.SetIntArray("key_starHard", GameManager.key_starHard);
        PlayerPrefsX.SetIntArray("key_starHell", GameManager.key_starHell);
        PlayerPrefsX.SetIntArray("bonusEasy", GameManager.bonusEasy);
        PlayerPrefsX.SetIntArray("bonusHard", GameManager.bonusHard);
        PlayerPrefsX.SetIntArray("bonusHell", GameManager.bonusHell);
        PlayerPrefsX.SetIntArray("FistBonusGem", GameManager.FistBonusGem);
        // The second argument to ToJson requests indented JSON; LoadGame reads these strings back
        // with JsonHelper.FromJson.
        ObscuredPrefs.SetString("ItemBags", JsonHelper.ToJson<ItemController>(DataController.ItemBags.ToArray(), true));
        ObscuredPrefs.SetString("ListHeroInfo", JsonHelper.ToJson<HeroInfo>(DataController.ListHeroInfo.ToArray(), true));
        ObscuredPrefs.SetString("ListMissionSystem", JsonHelper.ToJson<MissionMain>(DataController.ListMissionSystem.ToArray(), true));
        ObscuredPrefs.SetString("ListMissionDaily", JsonHelper.ToJson<MissionMain>(DataController.ListMissionDaily.ToArray(), true));
        ObscuredPrefs.SetString("ListItemRefresh", JsonHelper.ToJson<ItemsRefresh>(DataController.ListItemRefresh.ToArray(), true));
        ObscuredPrefs.SetString("ListItemChaoGate", JsonHelper.ToJson<ItemsRefresh>(DataController.ListItemChaoGate.ToArray(), true));
        ObscuredPrefs.SetString("ListNewMonster", JsonHelper.ToJson<int>(DataController.ListNewMonster.ToArray(), true));
        // A single Save call at the end writes out all the ObscuredPrefs values set above.
        ObscuredPrefs.Save();
    }
    /// <summary>
    /// Scene-load hook: only loading the scene named Loading saves, and the Main branch takes no
    /// action.
    /// </summary>
    private void OnLevelWasLoaded(int level)
    {
        if (SceneManager.GetActiveScene().name == "Main" && (GameManager.isLogin == 2 || GameManager.isLogin == 3))
        {
        }
        else if (SceneManager.GetActiveScene().name == "Loading")
        {
            SaveGame();
        }
    }
    /// <summary>
    /// Adds real seconds to countDailyCollect every frame while it is under 22000, so at 60 frames
    /// per second it gains about 1 per second. Once it reaches 22000 it stops growing, and the last
    /// frame can push it slightly past that.
    /// </summary>
    private void Update()
    {
        if (GameManager.countDailyCollect < 22000)
        {
            GameManager.countDailyCollect += Time.deltaTime; 
        }
    }
    /// <summary>
    /// Builds the JSON payloads from the current in-memory data, not from preferences, and starts
    /// the upload with an empty email and isBlock 0.
    /// </summary>
    public void UpdateUserData()
    {
        Debug.Log("Update User");
        UserStandard standard = UserStandard.CreateUserInfo();
        StartCoroutine(UpdateUser(GameManager.userId,GameManager.userName, string.Empty, Application.platform.ToString(), Application.version, JsonUtility.ToJson(UserStandard.CreateUserInfo()),
            JsonHelper.ToJson<ItemController>(DataController.ItemBags.ToArray(), true), JsonHelper.ToJson<HeroInfo>(DataController.ListHeroInfo.ToArray(), true), JsonHelper.ToJson<MissionMain>(DataController.ListMissionSystem.ToArray(), true)
            , JsonHelper.ToJson<MissionMain>(DataController.ListMissionDaily.ToArray(), true)
            ,  JsonHelper.ToJson<ItemsRefresh>(DataController.ListItemRefresh.ToArray(), true), JsonHelper.ToJson<int>(DataController.ListNewMonster.ToArray(), true), 0
            ));
    }
    /// <summary>
    /// Posts the given user data as form fields in one request; failures are only logged and
    /// nothing is retried or saved locally.
    /// </summary>
    public IEnumerator UpdateUser(string userID, string userName, string email, string platform, string version, 
                                    string standardData, string itemBags, string heroInfo, string missionSystem, string missionDaily,
                                    string itemRefresh, string newMonster, int isBlock)
    {
        // isBlock is forced to 1 only when the gem total is strictly above 198000, so 198000 sends
        // the passed value and 198001 sends 1.
        if(GameManager.totalGem >198000)
        {
            isBlock = 1;
        }
        WWWForm form = new WWWForm();
        form.AddField("SetUserData", string.Empty);
        form.AddField("userID", userID);
        form.AddField("userName", userName);
        form.AddField("email", email);
        form.AddField("platform", platform);
        form.AddField("version", version);
        form.AddField("standardData", standardData);
        form.AddField("itemBags", itemBags);
        form.AddField("heroInfo", heroInfo);
        form.AddField("missionSystem", missionSystem);
        form.AddField("missionDaily", missionDaily);
        form.AddField("itemRefresh", itemRefresh);
        form.AddField("newMonster", newMonster);
        form.AddField("isBlock", isBlock);
        string uploadUrl = "https://gameserver.example/SaveDataUser.php";
        WWW w = new WWW(uploadUrl, form);
        // Waits for the request to finish; a non-null error means a transport failure, otherwise
        // the body is checked.
        yield return w;
        if (w.error != null)
        {
            Debug.Log("Error" + w.error.ToString());
        }
        else
        {
            // A body of exactly "1" is the success reply, and any other text is logged as an
            // error.
            if (w.text == "1")
            {
                Debug.Log("Cap nhat thanh cong");
            }
            else
            {
                Debug.Log("Error" + w.text.ToString());
            }
            Debug.Log(w.text.ToString());
        }
    }
    /// <summary>
    /// Entry point for UI code, which supplies the parent Transform for the loading indicator.
    /// </summary>
    public void SendCommentData(Transform parent)
    {
        StartCoroutine(SendDataCommentServer(parent));
    }
    /// <summary>
    /// Sends the four pending vote sets to the server behind a loading indicator. On a "1" reply it
    /// folds them into the saved GameManager lists and clears all pending lists, while on a network
    /// error or any other reply the pending lists stay as they are for a later attempt.
    /// </summary>
    public IEnumerator SendDataCommentServer(Transform parent)
    {
        // The Loading prefab is placed at the parent's origin at unit scale and is destroyed at
        // the end in every branch.
        GameObject loading = Instantiate(Resources.Load("Loading")) as GameObject;
        loading.transform.SetParent(parent);
        loading.transform.localPosition = Vector3.zero;
        loading.transform.localScale = Vector3.one;
        WWWForm form = new WWWForm();
        form.AddField("SendDataComment", string.Empty);
        // Each pending list is wrapped in a DataLikeComment so JsonUtility can serialise it, since
        // it cannot serialise a bare array.
        form.AddField("idCommentLike", JsonUtility.ToJson(new DataLikeComment(CommentListController._listLike.ToArray())));
        form.AddField("idCommentUnlike", JsonUtility.ToJson(new DataLikeComment(CommentListController._listUnlike.ToArray())));
        form.AddField("idCommentDislike", JsonUtility.ToJson(new DataLikeComment(CommentListController._listDislike.ToArray())));
        form.AddField("idCommentUndislike", JsonUtility.ToJson(new DataLikeComment(CommentListController._listUndislike.ToArray())));
        string uploadUrl = "https://gameserver.example/HeroComment.php";
        WWW w = new WWW(uploadUrl, form);
        yield return w;
     
        if(w.error!= null)
        {
            AdsVideoController.singleton.ShowNotifice(I2.Loc.ScriptLocalization.Get("Notification/networkProblems"), 0, 0, transform);
        }
        else
        {
            Debug.Log("Gui thanh cong"+w.text);
            if (w.text == "1")
            {
                // Likes are added before unlikes are removed, so an id in both ends up removed,
                // for example saved [4] with like [7] and unlike [4] gives [7]. Add does not skip
                // duplicates and Remove drops only the first match.
                foreach( int i in CommentListController._listLike)
                {
                    GameManager._listLikeComment.Add(i);
                }
                foreach (int i in CommentListController._listUnlike)
                {
                    GameManager._listLikeComment.Remove(i);
                }
                foreach (int i in CommentListController._listDislike)
                {
                    GameManager._listDislikeComment.Add(i);
                }
                foreach (int i in CommentListController._listUndislike)
                {
                    GameManager._listDislikeComment.Remove(i);
                }
                // The two lists below are cleared as well, though they are not merged into
                // GameManager here.
                CommentListController._listLike.Clear();
                CommentListController._listUnlike.Clear();
                CommentListController._listDislike.Clear();
                CommentListController._listUndislike.Clear();
                CommentListController._listLikeComment.Clear();
                CommentListController._listDislikeComment.Clear();
            }
        }    
        Destroy(loading);
    }
    /// <summary>
    /// Gives each timer stamp still equal to string.Empty the current local time, stored as
    /// DateTime.ToBinary text that DateTime.FromBinary(long.Parse(...)) turns back into the time.
    /// Stamps already set are kept, and NewDay then applies the daily rollover.
    /// </summary>
    void FixTime()
    {
        if (GameManager._saveTime == string.Empty)
            GameManager._saveTime = System.DateTime.Now.ToBinary().ToString();
        if (GameManager._saveTimeItemShop == string.Empty)
            GameManager._saveTimeItemShop = System.DateTime.Now.ToBinary().ToString();
        if (GameManager._saveTimeSummon == string.Empty)
            GameManager._saveTimeSummon = System.DateTime.Now.ToBinary().ToString();
        if (GameManager._saveTimeGoldMine == string.Empty)
            GameManager._saveTimeGoldMine = System.DateTime.Now.ToBinary().ToString();
        if (GameManager._saveTimeEnergyMine == string.Empty)
            GameManager._saveTimeEnergyMine = System.DateTime.Now.ToBinary().ToString();
        if (GameManager._saveTimeSoulMine == string.Empty)
            GameManager._saveTimeSoulMine = System.DateTime.Now.ToBinary().ToString();
        if (GameManager._saveTimeBigGemMine == string.Empty)
            GameManager._saveTimeBigGemMine = System.DateTime.Now.ToBinary().ToString();
        if (GameManager._saveTimeSmallGemMine == string.Empty)
            GameManager._saveTimeSmallGemMine = System.DateTime.Now.ToBinary().ToString();
        NewDay();
    }
    /// <summary>
    /// The daily state turns over once a calendar day (GameManager._saveDay is the day it last did),
    /// at launch and when the login event opens: a collected login-event day gives way to the next
    /// (the event wraps round), ten daily quests are drawn anew from the table and start from nothing,
    /// the daily collect's videos are unused again, the Chaos Gate shop restocks and the Dead City
    /// keys are refilled to the first-run 3.
    /// </summary>
    public static void NewDay()
    {
        // Only the day of the year is compared, not the year, so the same day number in another
        // year counts as the same day.
        int today = DateTime.Now.DayOfYear;
        if (GameManager._saveDay == today)
        {
            return;
        }
        GameManager._saveDay = today;
        int day = GameManager._saveLoginEvent;
        // _saveLoginEvent is used as an index, so it must stay below the array length; with 7
        // slots and day 6 collected, it becomes (6 + 1) % 7 = 0.
        if (GameManager.BonusDailyRewards[day] != 0)
        {
            GameManager._saveLoginEvent = (day + 1) % GameManager.BonusDailyRewards.Length;
            GameManager.BonusDailyRewards[day] = 0;
        }
        // Candidates are the ids of missions of type 1 in the table CSVReader has loaded; there
        // must be at least as many of them as daily slots, or the draw below indexes past the
        // list.
        List<int> daily = CSVReader.dataMission.Where(x => x.type == 1).Select(x => x.id).ToList();
        for (int i = 0; i < GameManager.idMissionDaily.Length; i++)
        {
            // Partial shuffle: slot i picks from positions i to the end (Random.Range with ints
            // excludes the upper bound), and the picked position is overwritten with the entry at
            // i so it cannot be drawn again. For example, with [10,11,12,13] and a pick of 2 at
            // i=0, slot 0 gets 12 and the list becomes [10,11,10,13] for the draw from positions 1
            // to 3.
            int pick = UnityEngine.Random.Range(i, daily.Count);
            GameManager.idMissionDaily[i] = daily[pick];
            daily[pick] = daily[i];
        }
        foreach (MissionMain mission in DataController.ListMissionDaily)
        {
            // The chained assignment sets progress, starMission and receive to 0 for each daily
            // mission object in place.
            mission.progress = mission.starMission = mission.receive = 0;
        }
        // A fresh array of the same length is all zeros, clearing every entry at once.
        GameManager.dailyCollect = new int[GameManager.dailyCollect.Length];
        GameManager.checkItemChaoGate = 0;
        GameManager.key_dailyDungeon = 3;
    }
}
