/*
 * Runs the map-selection screen. On Start it sets each map's locked or opened state from easy-mode
 * progress, moves the scroll view to the current map and plays that map's unlock or born
 * animation. Vertical scrolling stays off until the focused MapController calls OpenScroll when
 * its animation ends, and that map may then call Tutorial1 to build the tutorial overlay. Clicks
 * spawn stage windows, notices or loading screens under pointParent through SetChild, and a press
 * held for more than 0.3 s hides the map names until release.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.SceneManagement;
using I2.Loc;
using DarkTonic.MasterAudio;

public class SelectMapController : MonoBehaviour
{
    /// <summary>
    /// Stages per map: map i unlocks at easy progress i*12 and counts as passed at (i+1)*12.
    /// </summary>
    const int NumberStageMap = 12;
    const int StartMapFreeman = 18;

    public Transform pointParent;
    public Transform pointTut;
    public GameObject[] map;
    public GameObject mapFreemanIsland;
    GameObject tu;
    public GameObject WindowStage;
    public GameObject btnBack;
    public GameObject nameSoulDream;

    /// <summary>
    /// Normalized vertical scroll position for maps 0 to 4, indexed by the map number that
    /// checkScroll computes.
    /// </summary>
    float[] valueScroll = new float[] { 0.04f, 0.18f, 0.34f, 0.48f, 0.67f };
    float valueScrollFreemanIsland = 0.58f;

    bool isHide;
    bool isClick;

    public ScrollRect scrollMap;
    float timeOnMouse;

    private void Start()
    {
        // Starts the SelectMap clip only if it is not already playing, so coming back to this
        // screen does not restart it.
        if (!MasterAudio.PlaylistController.Instances [0].IsSongPlaying("SelectMap"))
        {
            MasterAudio.PlaylistController.Instances[0].TriggerPlaylistClip("SelectMap");
        }
        GameManager.isMS = 0;
        // Normal time scale lets the WaitForSeconds delays in the map animations run at real
        // speed.
        Time.timeScale = 1f;
        SetMap();
        // The Freeman Island unlock plays once only. Setting key_mapExtension sends later visits
        // down the normal checkScroll path.
        if (GameManager.key_stageEasy >= StartMapFreeman && GameManager.key_mapExtension == 0)
        {
            checkScrollFreemanIsland();
            GameManager.key_mapExtension = 1;
        }
        else
        {
            checkScroll();
        }
        SetTalentFake();
        if (GameManager.Tutorial == KeyTutorial.Map)
        {
            btnBack.SetActive(false);
            Tuttext(3, -1);
        }
        AdsVideoController.RequestInterstitial();
        AdsVideoController.RequestRewardBasedVideo();
    }
    private void Update()
    {
        if (GameManager.Tutorial >= KeyTutorial.Play)
        {
            // Holding the button for more than 0.3 s hides the names once (isHide guards the
            // repeat), unless a map was just clicked. Releasing resets the timer and shows the
            // names again.
            if (!isClick && Input.GetMouseButton(0))
            {
                timeOnMouse += Time.deltaTime;
                if (timeOnMouse > 0.3f && !isHide)
                {
                    isHide = true;
                    HideNameMap();
                }
            }
            if (Input.GetMouseButtonUp(0))
            {
                isHide = false;
                timeOnMouse = 0;
                ShowNameMap();
            }
        }
    }
    public void CanClick()
    {
        isClick = false;
    }
    void HideNameMap()
    {
        for (int i = 0; i < map.Length; i++)
        {
            // Same unlock test as SetMap, so only unlocked maps are touched.
            if (GameManager.key_stageEasy >= i * NumberStageMap)
            {
                map[i].GetComponent<MapController>().HideNameMap();
            }
        }
        nameSoulDream.SetActive(false);
        if (GameManager.key_stageEasy >= StartMapFreeman)
        {
            mapFreemanIsland.GetComponent<MapController>().HideNameMap();
        }
    }
    void ShowNameMap()
    {
        for (int i = 0; i < map.Length; i++)
        {
            if (GameManager.key_stageEasy >= i * NumberStageMap)
            {
                map[i].GetComponent<MapController>().ShowNameMap();
            }
        }
        nameSoulDream.SetActive(true);
        if (GameManager.key_stageEasy >= StartMapFreeman)
        {
            mapFreemanIsland.GetComponent<MapController>().ShowNameMap();
        }
    }
    void SetTalentFake()
    {
        for (int i = 0; i < GameManager.levelTalentAtk.Length; i++)
        {
            GameManager.levelTalentAtkFake[i] = GameManager.levelTalentAtk[i];
        }
        for (int i = 0; i < GameManager.levelTalentDef.Length; i++)
        {
            GameManager.levelTalentDefFake[i] = GameManager.levelTalentDef[i];
        }
        for (int i = 0; i < GameManager.levelTalentSupport.Length; i++)
        {
            GameManager.levelTalentSupportFake[i] = GameManager.levelTalentSupport[i];
        }
    }
    GameObject _tut;
    void Tuttext(int idtext, int idImage)
    {
        _tut = Instantiate(Resources.Load("TutorialSweetDream")) as GameObject;
        _tut.GetComponent<TutorialText>().SettextAndImage(idtext, idImage);
        _tut.transform.SetParent(pointParent);
        _tut.transform.localScale = Vector3.one;
        _tut.GetComponent<RectTransform>().anchoredPosition = new Vector2(50, 0);
    }
    public void Tutorial1()
    {
        tu = Instantiate(Resources.Load("Tutorial")) as GameObject;
        tu.transform.SetParent(pointTut);
        tu.transform.localScale = Vector3.one;
        tu.GetComponent<RectTransform>().anchoredPosition = new Vector2(-300, 50);
        tu.GetComponent<TutorialController>()._Object = gameObject;
        tu.GetComponent<TutorialController>().Image.gameObject.SetActive(false);
        // Moves the first map into the tutorial overlay at sibling index 1 and forwards its click
        // to the tutorial hand. SetMapBack later returns it to its pointParent.
        map[0].transform.SetParent(tu.transform);
        map[0].transform.SetSiblingIndex(1);
        map[0].GetComponent<Button>().onClick.AddListener(delegate { tu.GetComponent<TutorialController>().OnclickHandTutorial(); });

        // Any earlier tutorial text is destroyed first. At the Map step the hand is hidden and
        // only the text's HideText and Condition parts move into the overlay; at later steps the
        // whole text object moves in.
        if (GameManager.Tutorial == KeyTutorial.Map)
        {
            tu.GetComponent<TutorialController>().HideHand();
            if (_tut != null)
            {
                _tut.GetComponent<TutorialText>().DestroyAll();
            }
            Tuttext(4, 2);
            TutorialText text = _tut.GetComponent<TutorialText>();
            text._Object = tu;
            text.HideText.transform.SetParent(tu.transform);
            text.HideText.transform.SetSiblingIndex(3);
            text.Condition.transform.SetParent(tu.transform);
            text.Condition.transform.SetSiblingIndex(2);
            text.HideImageBGCondition();
        }
        else
        {
            if (_tut != null)
            {
                _tut.GetComponent<TutorialText>().DestroyAll();
            }
            Tuttext(4, -1);
            _tut.transform.SetParent(tu.transform);
            _tut.transform.SetSiblingIndex(2);
            _tut.GetComponent<TutorialText>().HideImageBGCondition();
        }
    }
    public void SetMapBack()
    {
        map[0].GetComponent<MapController>().SetMapBackPointParent();
    }
    public void OnclickBack()
    {
        GameManager.indexLoading = 0;
        SceneManager.LoadScene("Loading");
    }
    public void OnclickMap(int idM)
    {
        // Keeps Update from hiding names after a map click until CanClick clears the flag.
        isClick = true;
        GameObject window = Instantiate(WindowStage);
        WindowStageController controller = window.GetComponent<WindowStageController>();
        controller.idMap = idM;
        controller.pointParent = pointParent;
        controller._selectMap = GetComponent<SelectMapController>();
        SetChild(window);
    }
    public void OnclickPointStart()
    {
        ShowNotifice(2);
    }
    public void ShowNotifice(int type)
    {
        GameObject notifice = Instantiate(Resources.Load("SelectMap/Notifice")) as GameObject;
        SetChild(notifice);
        notifice.GetComponent<NotificeController>().typeNotifice = type;
    }
    void SetChild(GameObject child)
    {
        child.transform.SetParent(pointParent);
        child.transform.localScale = Vector3.one;
        child.transform.localPosition = Vector3.zero;
        // Zero sizeDelta and anchoredPosition make the child fill pointParent exactly when its
        // anchors stretch to the parent's edges.
        child.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
        child.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }
    void SetMap()
    {
        for (int i = 0; i < map.Length; i++)
        {
            // Example with key_stageEasy 30: maps 0 to 2 are interactable, maps 0 and 1 (passed at
            // 12 and 24) get OpenMap, map 2 is left for checkScroll to animate, and maps 3 onward
            // are locked.
            if (GameManager.key_stageEasy >= i * NumberStageMap)
            {
                map[i].GetComponent<Button>().interactable = true;
                if (GameManager.key_stageEasy >= (i + 1) * NumberStageMap)
                {
                    map[i].GetComponent<MapController>().OpenMap();
                }
            }
            else
            {
                map[i].GetComponent<Button>().interactable = false;
                map[i].GetComponent<MapController>().Lock();
            }
        }
        if (GameManager.key_stageEasy < StartMapFreeman)
        {
            mapFreemanIsland.GetComponent<Button>().interactable = false;
            mapFreemanIsland.GetComponent<MapController>().Lock();
        }
        else
        {
            mapFreemanIsland.GetComponent<MapController>().OpenMap();
        }
    }

    public void checkScroll()
    {
        int i;

        // A negative indexPickStage makes current easy progress choose the map. For example, 30/12
        // gives map 2 and scroll position 0.34. The result is capped at 4, the last index of
        // valueScroll.
        if (GameManager.indexPickStage < 0)
        {
            i = (int)(GameManager.key_stageEasy / NumberStageMap);
        }
        else
        {
            i = (int)(GameManager.indexPickStage / NumberStageMap);
        }
        if (i > 4)
        {
            i = 4;
        }
        // When key_UnlockMap equals i, the map is new: Unlock plays once and the counter moves
        // past it. Otherwise the born animation replays.
        if (GameManager.key_UnlockMap == i)
        {
            map[i].GetComponent<MapController>().Unlock();
            GameManager.key_UnlockMap++;
        }
        else
        {
            map[i].GetComponent<MapController>().ShowActive();

        }
        map[i].GetComponent<MapController>().id = 1;
        scrollMap.verticalNormalizedPosition = valueScroll[i];
        // Scrolling stays off until the focused map's animation finishes and calls OpenScroll.
        scrollMap.vertical = false;
    }
    public void checkScrollFreemanIsland()
    {
        mapFreemanIsland.GetComponent<MapController>().Unlock();
        mapFreemanIsland.GetComponent<MapController>().id = 1;
        scrollMap.verticalNormalizedPosition = valueScrollFreemanIsland;
        scrollMap.vertical = false;
    }
    public void OpenScroll()
    {
        scrollMap.vertical = true;
    }
    public void OnclickFreemanIsland()
    {
        GameObject loading = Instantiate(Resources.Load("SelectMap/LoadingFlash")) as GameObject;
        loading.GetComponent<LoadingFlashController>().type = 2;
        SetChild(loading);
    }

}
