/*
 * Drives the player profile panel: it fills resource counts, team level, experience, cup tally and
 * avatar from GameManager, and moves the whole local save to and from a remote server. Saving and
 * loading share one flow. UploadDataUser or DownloadDataUser records the direction in typeSaveLoad
 * and opens the account picker, and the Facebook or Google handler logs in if needed and starts
 * UserLogin, which fetches the server record. If no record exists, the player is registered
 * through AcceptName and CreateUser, after which UserLogin runs again. With a record, a notice
 * compares local and server values, ConfirmNotice opens the confirm dialog, and Confirm either
 * uploads through UpdateUserData and UpdateUser or replaces local data and reloads the Main scene,
 * using userGetData and _userStandard carried over from UserLogin.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using DG.Tweening;
using Facebook.Unity;
using Firebase.Analytics;
using I2.Loc;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class InfoCharacterController : MonoBehaviour
{
    /// <summary>
    /// Panel root that Start pops in from scale zero and OnclickClose shrinks before the whole
    /// GameObject is destroyed.
    /// </summary>
    [FormerlySerializedAs("Board")] public GameObject Board;
    [FormerlySerializedAs("textCoin")] public Text textCoin;
    [FormerlySerializedAs("textGem")] public Text textGem;
    [FormerlySerializedAs("textSoul")] public Text textSoul;
    [FormerlySerializedAs("textEnergy")] public Text textEnergy;
    [FormerlySerializedAs("textExp")] public Text textExp;
    [FormerlySerializedAs("textLevelTeam")] public Text textLevelTeam;
    [FormerlySerializedAs("textCup")] public Text textCup;
    [FormerlySerializedAs("_playerID")] public Text _playerID;
    [FormerlySerializedAs("_playerName")] public InputField _playerName;
    [FormerlySerializedAs("_playerNameTxt")] public Text _playerNameTxt;
    [FormerlySerializedAs("ClipExp")] public Image ClipExp;
    [FormerlySerializedAs("ImageAvatar")] public Image ImageAvatar;
    [FormerlySerializedAs("_Main")] public MainController _Main;
    [FormerlySerializedAs("versionTxt")] public Text versionTxt;
    
    /// <summary>
    /// Three stacked dialogs: _choiceDataServer picks the account, _notiSave shows the
    /// local-versus-server comparison after UserLogin, and _confirmSave asks for the final go-ahead
    /// and is opened by ConfirmNotice.
    /// </summary>
    [Header("ChoiceDataUser Dialog")] [FormerlySerializedAs("_choiceDataServer")]
    public GameObject _choiceDataServer;
    [FormerlySerializedAs("_notiSave")]
    public GameObject _notiSave;
    [FormerlySerializedAs("_confirmSave")]
    public GameObject _confirmSave;

    [FormerlySerializedAs("desNoticeLoadSave")]
    public Text desNoticeLoadSave;
    [FormerlySerializedAs("desRedNoticeLoadSave")]
    public Text desRedNoticeLoadSave;
    [FormerlySerializedAs("desConfirmLoadSave")]
    public Text desConfirmLoadSave;
    [FormerlySerializedAs("desRedConfirmLoadSave")]
    public Text desRedConfirmLoadSave;

    [FormerlySerializedAs("_desTypeNotice")] public Text _desTypeNotice;
    [FormerlySerializedAs("_titleChoiceData")] public Text _titleChoiceData;
    [FormerlySerializedAs("_txtBtnConFirmNotice")] public Text _txtBtnConFirmNotice;
    [FormerlySerializedAs("_txtBtnConFirm")] public Text _txtBtnConFirm;

    [FormerlySerializedAs("_levelLocal")] public Text _levelLocal;
    [FormerlySerializedAs("_coinLocal")] public Text _coinLocal;
    [FormerlySerializedAs("_diamondLocal")] public Text _diamondLocal;
    [FormerlySerializedAs("_nameLocal")] public Text _nameLocal;

    [FormerlySerializedAs("_levelServer")] public Text _levelServer;
    [FormerlySerializedAs("_coinServer")] public Text _coinServer;
    [FormerlySerializedAs("_diamondServer")] public Text _diamondServer;
    [FormerlySerializedAs("_nameServer")] public Text _nameServer;
    
    /// <summary>
    /// Account used for the current save or load: 0 for Facebook and 1 for Google, set by the two
    /// click handlers and read by Confirm and UserLogin to pick the id and wording.
    /// </summary>
    [FormerlySerializedAs("typeAccount")] public int typeAccount;
    [FormerlySerializedAs("typeSaveLoad")] public int typeSaveLoad; //save=0 va load=1
    /// <summary>
    /// Server record from the last successful UserLogin; Confirm's load path needs this and
    /// _userStandard both non-null, otherwise it reports a network problem.
    /// </summary>
    private UserGetData userGetData;
    /// <summary>
    /// Parsed from the JSON string held in userGetData.standardData, so it is set together with
    /// userGetData.
    /// </summary>
    private UserStandard _userStandard;

    [FormerlySerializedAs("spriteAva")] public Sprite[] spriteAva;
    /// <summary>
    /// Prefab cache: loaded from Resources on the first avatar click and reused for every later
    /// clone.
    /// </summary>
    private GameObject _pickAvatar;

    // Use this for initialization
    void Start()
    {
        // Starting from zero and easing to 1 with OutBack gives a half-second pop-in that briefly
        // overshoots full size.
        Board.transform.localScale = Vector3.zero;
        Board.transform.DOScale(1f, 0.5f).SetEase(Ease.OutBack);

        SetText();
        CalculateCup();
        SetAvatar();
        _playerID.text = "ID:" + GameManager.userId + string.Empty;
        _playerName.text = GameManager.userName;
        versionTxt.text = Application.installerName + "_|"+Application.installMode +"_|"+ApplicationInstallMode.Store;
    }

    public void OnclickChangeAvatar()
    {
        if (_pickAvatar == null)
        {
            _pickAvatar = Resources.Load<GameObject>("SelectMap/PickAvatar");
        }

        // Each click spawns a fresh picker, hands it this controller so it can refer back to the
        // panel, and places it at its anchor position under _Main.pointMid, so _Main must be
        // assigned here even though SetAvatar tolerates null.
        GameObject _pickAvatarClone = Instantiate(_pickAvatar);
        _pickAvatarClone.GetComponent<PickAvatar>()._infoCha = GetComponent<InfoCharacterController>();
        _pickAvatarClone.transform.SetParent(_Main.pointMid);
        _pickAvatarClone.transform.localScale = Vector3.one;
        _pickAvatarClone.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }

    public void SetAvatar()
    {
        // The sprite path is built from the avatar id, e.g. idAvatar 3 loads ImageAvatar/ava3;
        // SetNativeSize then resizes the image to that sprite's pixel size.
        Sprite _avatar = Resources.Load<Sprite>("ImageAvatar/ava" + GameManager.idAvatar);
        ImageAvatar.sprite = _avatar;
        ImageAvatar.SetNativeSize();
        // Keeps the main screen's avatar in step with this panel when a MainController is linked.
        if (_Main != null)
        {
            _Main.SetAvatar();
        }
    }

    private void CalculateCup()
    {
        // Counts every nonzero bonus entry across the three difficulties while walking only the
        // indices of bonusEasy, so hard and hell entries beyond that length are never counted. For
        // example, easy 2, hard 0 and hell 1 at index 0 add 2.
        int cupNum = 0;
        for (int i = 0; i < GameManager.bonusEasy.Length; i++)
        {
            if (GameManager.bonusEasy[i] != 0)
                cupNum += 1;
            if (GameManager.bonusHard.Length > i && GameManager.bonusHard[i] != 0)
                cupNum += 1;
            if (GameManager.bonusHell.Length > i && GameManager.bonusHell[i] != 0)
                cupNum += 1;
        }

        // The denominator is fixed at 144 regardless of the array lengths.
        textCup.text = cupNum + "/" + 144;
    }

    private void SetText()
    {
        // The German culture uses dots as group separators, so 1234567 coins show as 1.234.567
        // whatever the device locale.
        textCoin.text = string.Format(System.Globalization.CultureInfo.GetCultureInfo("de-DE"), "{0:n0}",
            GameManager.totalCoin);
        textGem.text = string.Format(System.Globalization.CultureInfo.GetCultureInfo("de-DE"), "{0:n0}",
            GameManager.totalGem);

        textSoul.text = string.Format(System.Globalization.CultureInfo.GetCultureInfo("de-DE"), "{0:n0}",
            GameManager.totalStone);
        textEnergy.text = string.Format(System.Globalization.CultureInfo.GetCultureInfo("de-DE"), "{0:n0}",
            GameManager.totalEnergy);
        textLevelTeam.text = ScriptLocalization.Get("UIText/txt_AUI_Level") + GameManager.levelTeam;
        // maxExpLevelTeam is indexed by levelTeam - 1, so level 1 reads entry 0; levelTeam must
        // lie between 1 and the array length or this throws.
        textExp.text = GameManager.expTeam + "/" + GameManager.maxExpLevelTeam[GameManager.levelTeam - 1] + string.Empty;
        ClipExp.fillAmount = GameManager.expTeam / GameManager.maxExpLevelTeam[GameManager.levelTeam - 1];
    }

    public void UploadDataUser()
    {
        // Direction flag read later by ConfirmNotice, UserLogin and Confirm; apart from the title,
        // this is the only difference from DownloadDataUser.
        typeSaveLoad = 0;
        _choiceDataServer.SetActive(true);
        _titleChoiceData.text = ScriptLocalization.Get("UIText/txt_Dialog_TilteSaveGame");
    }

    public void DownloadDataUser()
    {
        typeSaveLoad = 1;
        _choiceDataServer.SetActive(true);
        _titleChoiceData.text = ScriptLocalization.Get("UIText/txt_Dialog_TilteLoadGame");
    }

    public void OnclickClose()
    {
        MasterAudio.PlaySound("UISFX", 1, null, 0, "closeDialog");
        // DestroyObject runs only after the 0.25-second shrink finishes, so _Main is notified and
        // the panel removed once the animation ends.
        Board.transform.DOScale(0.3f, 0.25f).SetEase(Ease.Linear).OnComplete(DestroyObject);
    }

    public void ChangeName(string name)
    {
        GameManager.userName = _playerName.text;
    }

    #region SaveLoadDataOnline

    public void ClickChoiceGoogleLoad()
    {
        // Set before the login branch so the later notice text and Confirm pick the Google id.
        typeAccount = 1;
        // isLogin 3 marks an existing Google session; with both ids known, the server lookup
        // starts straight away without authenticating again.
        if (GameManager.isLogin == 3 && GameManager.userGGId != string.Empty &&
            GameManager.userId != string.Empty)
        {
            StartCoroutine(UserLogin(GameManager.userGGId));
        }
        else
        {
            //login to GG if it done get user Profile
            Social.localUser.Authenticate(success =>
            {
                if (success)
                {
                    // userGGId is stored first because userId is copied from it two lines later.
                    GameManager.userGGId = Social.localUser.id;
                    Debug.Log("Login with Google");
                    GameManager.isLogin = 3;
                    GameManager.userId = GameManager.userGGId; //must call after save gg id
                    StartCoroutine(UserLogin(GameManager.userGGId));
                }
                else
                {
                    GameManager.ShowNotification(
                        "Login Failed! Please check your connection and try again!", transform);
                }
            });
        }
    }

    public void ClickChoiceFacebookLoad()
    {
        typeAccount = 0;
        print(GameManager.isLogin + " va " + GameManager.userFBId);
        // isLogin 2 marks an existing Facebook session; otherwise a login with read permissions is
        // requested and AuthCallback continues the flow.
        if (GameManager.isLogin == 2 && GameManager.userFBId != string.Empty &&
            GameManager.userId != string.Empty)
        {
            StartCoroutine(UserLogin(GameManager.userFBId));
        }
        else
        {
            var perms = new List<string> {"public_profile", "email", "user_friends"};
            FB.LogInWithReadPermissions(perms, AuthCallback);
        }
    }

    private void AuthCallback(ILoginResult result)
    {
        // Success is judged by the SDK's logged-in state rather than by the result object; on
        // success the token's user id becomes both the Facebook id and userId before the server
        // lookup starts.
        if (FB.IsLoggedIn)
        {
            AccessToken aToken = AccessToken.CurrentAccessToken;
            GameManager.userFBId = aToken.UserId;
            Debug.Log("Login with Facebook");
            GameManager.isLogin = 2;
            GameManager.userId = GameManager.userFBId;
            _desTypeNotice.text = ScriptLocalization.Get("UIText/txt_Dialog_desFBSave");

            StartCoroutine(UserLogin(GameManager.userFBId));
        }
        else
        {
            GameManager.ShowNotification("Login Failed! Please check your connection and try again!", transform);
        }
    }
    
    public void ConfirmNotice()
    {
        // The confirm dialog reuses one set of labels, so both branches overwrite all three with
        // either save or load wording.
        _confirmSave.SetActive(true);
        if (typeSaveLoad == 0)
        {
            _txtBtnConFirm.text =  ScriptLocalization.Get("UIText/txt_Dialog_btnSave");
            desConfirmLoadSave.text = ScriptLocalization.Get("UIText/txt_Dialog_comfirmOverwriteServer");
            desRedConfirmLoadSave.text = ScriptLocalization.Get("UIText/txt_Dialog_notificationOverwriteServer");
        }
        else
        {
            _txtBtnConFirm.text =  ScriptLocalization.Get("UIText/txt_Dialog_btnLoad");
            desConfirmLoadSave.text = ScriptLocalization.Get("UIText/txt_Dialog_comfirmLoadServer");
            desRedConfirmLoadSave.text = ScriptLocalization.Get("UIText/txt_Dialog_notificationLoadServer");
        }
    }

    public void CloseChoiceDialog()
    {
        _choiceDataServer.SetActive(false);
    }
    
    public void CloseNoticeDialog()
    {
        _notiSave.SetActive(false);
    }

    public void CloseConfirmDialog()
    {
        _confirmSave.SetActive(false);
    }
    
    public void Confirm()
    {
        // Saving needs no fetched record and uploads under the id of the account chosen in
        // typeAccount; loading needs the record cached by UserLogin.
        if (typeSaveLoad == 0)
        {
            if (typeAccount == 0)
            {
                UpdateUserData(GameManager.userFBId);
            }
            else
            {
                UpdateUserData(GameManager.userGGId);
            }
        }
        else if (userGetData != null && _userStandard != null)
        {
            // The loading overlay and the success notification are created before the data is
            // applied, and the overlay is destroyed again just before the scene reload.
            GameObject Loading = Instantiate(Resources.Load("Loading")) as GameObject;
            Loading.transform.SetParent(transform);
            Loading.transform.localPosition = Vector3.zero;
            Loading.transform.localScale = Vector3.one;
            GameManager.ShowNotification(ScriptLocalization.Get("Notification/loadDataServerSuccess"), transform);

            // Standard values go through UserStandard.ParseUserData, while each DataController
            // list is replaced wholesale by deserializing its JSON string from the record.
            UserStandard.ParseUserData(_userStandard);
            GameManager.userName = userGetData.userName;
            DataController.ItemBags = JsonHelper.FromJson<ItemController>(userGetData.itemBags).ToList();
            DataController.ListHeroInfo = JsonHelper.FromJson<HeroInfo>(userGetData.heroInfo).ToList();
            DataController.ListMissionSystem = JsonHelper.FromJson<MissionMain>(userGetData.missionSystem).ToList();
            DataController.ListMissionDaily = JsonHelper.FromJson<MissionMain>(userGetData.missionDaily).ToList();
            DataController.ListItemRefresh = JsonHelper.FromJson<ItemsRefresh>(userGetData.itemRefresh).ToList();
            DataController.ListNewMonster = JsonHelper.FromJson<int>(userGetData.newMonster).ToList();
            Destroy(Loading);
            // Reloading Main rebuilds the scene from the newly applied data, and this panel is
            // unloaded along with it.
            SceneManager.LoadScene("Main");
        }
        else
        {
            GameManager.ShowNotification(ScriptLocalization.Get("Notification/networkProblems"),
                transform);
        }
    }

    private void ShowEnterName()
    {
        // The name dialog gets this controller so it can hand the chosen name back, and is placed
        // under _Main.pointMid with zero size delta and position relative to its anchors.
        GameObject dialogEnterName = Instantiate(Resources.Load("EnterName")) as GameObject;
        dialogEnterName.GetComponent<EnterNameChaoGate>()._InfoChar = this;
        dialogEnterName.transform.SetParent(_Main.pointMid);
        dialogEnterName.transform.localScale = Vector3.one;

        dialogEnterName.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
        dialogEnterName.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }

    public void AcceptName(string _userName)
    {
        GameManager.userName = _userName;
        // Registers the player under the current userId with an empty email, the platform and app
        // version, and every local data list serialized to JSON, the same payload UpdateUserData
        // sends but without the block flag.
        StartCoroutine(CreateUser(GameManager.userId, GameManager.userName, string.Empty,
            Application.platform.ToString(),
            Application.version, JsonUtility.ToJson(UserStandard.CreateUserInfo()),
            JsonHelper.ToJson(DataController.ItemBags.ToArray(), true),
            JsonHelper.ToJson(DataController.ListHeroInfo.ToArray(), true),
            JsonHelper.ToJson(DataController.ListMissionSystem.ToArray(), true),
            JsonHelper.ToJson(DataController.ListMissionDaily.ToArray(), true),
            JsonHelper.ToJson(DataController.ListItemRefresh.ToArray(), true),
            JsonHelper.ToJson(DataController.ListNewMonster.ToArray(), true)));
    }

    IEnumerator UserLogin(string userID)
    {
        // A loading overlay covers the panel during the request and is destroyed at the end on
        // every response path.
        GameObject Loading = Instantiate(Resources.Load("Loading")) as GameObject;
        Loading.transform.SetParent(transform);
        Loading.transform.localPosition = Vector3.zero;
        Loading.transform.localScale = Vector3.one;

        string uploadUrl = "https://savegame.example/SaveDataUser.php?GetUserData&" + "userID=" + userID;
        //WWW class can be created for GET function too.
        WWW w = new WWW(uploadUrl);
        // Suspends until the GET completes; a transport error is only logged and leaves the
        // dialogs as they are.
        yield return w;
        if (w.error != null)
        {
            Debug.Log("Error" + w.error);
        }
        else if (w.text == "0")
        {
            // A body of exactly "0" means the server holds no record for this id, so the player is
            // registered first. Names that are empty or contain user_ prompt for a new name, and
            // any other name is registered directly.
            if (GameManager.userName.Contains("user_") || GameManager.userName == string.Empty)
            {
                ShowEnterName();
            }
            else
            {
                AcceptName(GameManager.userName);
            }
        }
        else if (w.text.Contains("error at"))
        {
            // A body containing "error at" is treated as a server-side failure and reported as a
            // network problem.
            Debug.Log("Login Failed");
            GameManager.ShowNotification(ScriptLocalization.Get("Notification/networkProblems"), transform);
        }
        else
        {
            // Any other body is the saved record. Its standardData field is itself a JSON string
            // and needs a second parse, and both results are kept for Confirm.
            userGetData = JsonUtility.FromJson<UserGetData>(w.text);
            _userStandard = JsonUtility.FromJson<UserStandard>(userGetData.standardData);

            _notiSave.SetActive(true);
            // The notice wording depends on the direction, and when saving also on the account.
            if (typeSaveLoad == 0)
            {
                if (typeAccount == 0)
                {
                    desNoticeLoadSave.text = ScriptLocalization.Get("UIText/txt_Dialog_desFBSave");
                }
                else
                {
                    desNoticeLoadSave.text = ScriptLocalization.Get("UIText/txt_Dialog_desGGSave");
                }

                desRedNoticeLoadSave.text = ScriptLocalization.Get("UIText/txt_Dialog_desServerSave");
                _txtBtnConFirmNotice.text =  ScriptLocalization.Get("UIText/txt_Dialog_btnSave");
            }
            else
            {
                desNoticeLoadSave.text = ScriptLocalization.Get("UIText/txt_Dialog_desConfirmLoad");
                _txtBtnConFirmNotice.text =  ScriptLocalization.Get("UIText/txt_Dialog_btnLoad");
            }

            // Fills the side-by-side comparison: local values come from GameManager and server
            // values from the fetched record.
            _levelLocal.text ="Lv:"+  GameManager.levelTeam;
            _coinLocal.text = GameManager.totalCoin + string.Empty;
            _diamondLocal.text = GameManager.totalGem + string.Empty;
            _nameLocal.text = GameManager.userName + string.Empty;

            _levelServer.text = "Lv:" + _userStandard.levelTeam;
            _coinServer.text = _userStandard.totalCoin + string.Empty;
            _diamondServer.text = _userStandard.totalGem + string.Empty;
            _nameServer.text = userGetData.userName + string.Empty;
        }

        Destroy(Loading);
    }

    public void UpdateUserData(string UserId)
    {
        UserStandard _standardData = UserStandard.CreateUserInfo();
        // Uploads the full local state under UserId with the block flag starting at 0; UpdateUser
        // may raise it.
        StartCoroutine(UpdateUser(UserId, GameManager.userName, string.Empty, Application.platform.ToString(),
            Application.version, JsonUtility.ToJson(UserStandard.CreateUserInfo()),
            JsonHelper.ToJson(DataController.ItemBags.ToArray(), true),
            JsonHelper.ToJson(DataController.ListHeroInfo.ToArray(), true),
            JsonHelper.ToJson(DataController.ListMissionSystem.ToArray(), true),
            JsonHelper.ToJson(DataController.ListMissionDaily.ToArray(), true),
            JsonHelper.ToJson(DataController.ListItemRefresh.ToArray(), true),
            JsonHelper.ToJson(DataController.ListNewMonster.ToArray(), true), 0));
    }
    
    public IEnumerator UpdateUser(String userID, String userName, string email, string platform, String version,
            string standardData, string itemBags, string heroInfo, string missionSystem,
            string missionDaily, string itemRefresh, string newMonster, int isBlock)
    {
        GameObject Loading = Instantiate(Resources.Load("Loading")) as GameObject;
        Loading.transform.SetParent(transform);
        Loading.transform.localPosition = Vector3.zero;
        Loading.transform.localScale = Vector3.one;

        // Whatever isBlock was passed in, a local gem total above 198000 sends 1 instead; exactly
        // 198000 still sends the passed value.
        if (GameManager.totalGem > 198000)
        {
            isBlock = 1;
        }

        WWWForm form = new WWWForm();
        // The empty SetUserData field selects the update action on the same endpoint that
        // CreateUser posts to with RegisterNewUser.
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

        string uploadUrl = "https://savegame.example/SaveDataUser.php";

        WWW w = new WWW(uploadUrl, form);
        yield return w;
        if (w.error != null)
        {
            Debug.Log("Error" + w.error);
        }
        else
        {
            // Only a body of exactly "1" counts as success, and then all three dialogs close; any
            // other body shows a network problem and leaves them open.
            if (w.text != "1")
            {
                GameManager.ShowNotification(ScriptLocalization.Get("Notification/networkProblems"), transform);
            }
            else
            {
                _choiceDataServer.SetActive(false);
                _notiSave.SetActive(false);
                _confirmSave.SetActive(false);
                GameManager.ShowNotification(ScriptLocalization.Get("Notification/saveDataServerSuccess"), transform);
            }

            Debug.Log(w.text);
        }

        Destroy(Loading);
    }

    void DestroyObject()
    {
        // Called when the close tween completes; tells the main controller before destroying this
        // panel's GameObject.
        if (_Main != null)
        {
            _Main.OnMoveMap();
        }

        Destroy(gameObject);
    }

    IEnumerator CreateUser(String userID, String userName, string email, string platform, String version,
        string standardData, string itemBags, string heroInfo, string missionSystem,
        string missionDaily, string itemRefresh, string newMonster)
    {
        GameObject Loading = Instantiate(Resources.Load("Loading")) as GameObject;
        Loading.transform.SetParent(transform.transform);
        Loading.transform.localPosition = Vector3.zero;
        Loading.transform.localScale = Vector3.one;

        WWWForm form = new WWWForm();
        // RegisterNewUser selects the registration action; no block flag is sent here.
        form.AddField("RegisterNewUser", string.Empty);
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

        string uploadUrl = "https://savegame.example/SaveDataUser.php";

        WWW w = new WWW(uploadUrl, form);
        yield return w;
        if (w.error != null)
        {
            Debug.Log("Error" + w.error);
        }
        else
        {
            // After a successful registration, the lookup is repeated for whichever provider is
            // active; it now finds the record and opens the comparison notice. If isLogin is
            // neither 2 nor 3, nothing further happens.
            if (w.text == "1")
            {
                if (GameManager.isLogin == 3 && GameManager.userGGId != string.Empty)
                {
                    StartCoroutine(UserLogin(GameManager.userGGId));
                }
                else if (GameManager.isLogin == 2 && GameManager.userFBId != string.Empty)
                {
                    StartCoroutine(UserLogin(GameManager.userFBId));
                }
            }
            else
            {
                Debug.Log("Error" + w.text);
            }
        }

        // The overlay is removed whatever the outcome.
        Destroy(Loading);
    }

    #endregion
}
