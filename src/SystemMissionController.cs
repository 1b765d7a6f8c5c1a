/*
 * Runs the mission screen, which has a tab bar, currency counters, reward fly effects and red dots
 * that mark claimable missions. Start slides the panels in, opens tab 0, fills the counters and
 * caches the current totals. Reward effects go through MakeCoinFly, and RunText counts a label up
 * from the cached total to the live GameManager total. After each count, SetValue stores the new
 * totals as the start of the next count. SetPointRed scans the system and daily mission lists
 * against CSVReader.dataMission to turn the two red dots on or off.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SystemMissionController : MonoBehaviour {
    public GameObject[] btnOn, btnOff, systemAll;
    public GameObject pointRedQuestSystem, pointRedQuestDaily;
    public GameObject _coinFly, _gemFly, _soulFly;
    public Transform iconCoin, iconGem, iconSoul;
    public RectTransform top, board, resourceCoinGem;
    public Text textCoin, textGem, textSoulStone;
    /// <summary>
    /// Last totals shown by a finished count, used as the starting value of the next RunText tween.
    /// </summary>
    int numberCoin, numberGem, numberSoulStone;
    /// <summary>
    /// Optional; OnclickClose only calls back into it when it is set.
    /// </summary>
    public MainController _Main;

    /// <summary>
    /// SetValue runs after SetText so the first RunText counts up from the totals already on
    /// screen.
    /// </summary>
    void Start () {
        AnimStart();
        OnclickBtnAll(0);
        SetText();
        SetValue();
        SetPointRed();
    }

    #region Anim
    /// <summary>
    /// Slides the top bar, the board and the resource strip to their on-screen positions over half
    /// a second; OnclickClose moves them back off screen.
    /// </summary>
    void AnimStart() {
        top.DOAnchorPosY(469, 0.5f).SetEase(Ease.Linear);
        board.DOAnchorPosY(-112, 0.5f).SetEase(Ease.Linear);
        resourceCoinGem.DOAnchorPosX(514, 0.5f).SetEase(Ease.Linear);
    }
    #endregion

    #region Fly resources coin,gem,soulStone
    /// <summary>
    /// type 0 spawns coins, 1 spawns gems, and any other value spawns soul stones.
    /// </summary>
    public void MakeCoinFly(Transform _posTransform, int type) {
        StartCoroutine(MakeCoins(_posTransform, type));
	}
	/// <summary>
	/// Spawns five icons 0.1 s apart at the source position, each at a random angle, and sends each
	/// toward the matching counter icon.
	/// </summary>
	IEnumerator MakeCoins(Transform _posTransform, int type) {
        for (int i = 0; i < 5; i++)
        {
            GameObject coinFlyIns;
            Vector3 posFly;

            if (type == 0)
            {
                coinFlyIns = Instantiate(_coinFly);
                posFly = iconCoin.transform.position;
            }
            else if (type == 1)
            {
                coinFlyIns = Instantiate(_gemFly);
                posFly = iconGem.transform.position;
            }
            else
            {
                coinFlyIns = Instantiate(_soulFly);
                posFly = iconSoul.transform.position;
            }
            // Parenting to this object keeps the icons in this canvas and removes them when the
            // screen is destroyed.
            coinFlyIns.transform.SetParent(transform);
            coinFlyIns.transform.position = _posTransform.position;
            if (type == 0) {
                coinFlyIns.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
            }
            else {
                coinFlyIns.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            }
            coinFlyIns.transform.rotation = Quaternion.Euler(new Vector3(0, 0, UnityEngine.Random.Range(0, 360)));
            coinFlyIns.GetComponent<ResourcesFly>().Fly(posFly);
            // stt gives each icon its index from 0 to 4.
            coinFlyIns.GetComponent<ResourcesFly>().stt = i;
            coinFlyIns.GetComponent<ResourcesFly>()._systemMission = GetComponent<SystemMissionController>();
            yield return new WaitForSeconds(0.1f);
        }
    }
    #endregion
    #region onClcik cb
    void SetText() {
        // The de-DE culture groups thousands with periods, so 1234567 shows as "1.234.567".
        textCoin.text = string.Format(System.Globalization.CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", GameManager.totalCoin);
        textGem.text = string.Format(System.Globalization.CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", GameManager.totalGem);
        textSoulStone.text = string.Format(System.Globalization.CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", GameManager.totalStone);
    }

    /// <summary>
    /// Shows only the tab at index id and hides the others; the loop runs over btnOff, so btnOn and
    /// systemAll need at least as many entries, and an id out of range hides every tab.
    /// </summary>
    public void OnclickBtnAll(int id) {
        for (int j = 0; j < btnOff.Length; j++)
        {
            if (j == id)
            {
                btnOn[j].SetActive(true);
                btnOff[j].SetActive(false);
                systemAll[j].SetActive(true);
            }
            else
            {
                btnOn[j].SetActive(false);
                btnOff[j].SetActive(true);
                systemAll[j].SetActive(false);
            }
        }
    }
    public void OnclickBtnArenaQuest() {
        ShowNotifice(2);
    }
    public void ShowNotifice(int type) {
        GameObject _notifice = Instantiate(Resources.Load("SelectMap/Notifice")) as GameObject;
        _notifice.transform.SetParent(gameObject.transform);
        _notifice.transform.localScale = Vector3.one;
        _notifice.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
        _notifice.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        _notifice.GetComponent<NotificeController>().typeNotifice = type;
    }
    public void OnclickClose() {
        if (_Main != null)
        {
            _Main.SetPointRed();
            _Main.OnMoveMap();
        }
        top.DOAnchorPosY(700, 0.25f).SetEase(Ease.Linear);
        // The object is destroyed only when the board tween finishes, which is after the other two
        // tweens of the same length have run.
        board.DOAnchorPosY(-1112, 0.25f).SetEase(Ease.Linear).OnComplete(DestroyObject);
        resourceCoinGem.DOAnchorPosX(1514, 0.25f).SetEase(Ease.Linear);
    }
    void DestroyObject() {
        Destroy(gameObject);
    }
    #endregion

    #region Run text resource green coin, gem_soulStone
    /// <summary>
    /// 0 counts coins, 1 gems, 2 soul stones; any other value does nothing.
    /// </summary>
    public void RunText(int typeText) {
        switch (typeText)
        {
            case 0:
                SetTextDotween(textCoin, numberCoin, (int)GameManager.totalCoin);
                break;
            case 1:
                SetTextDotween(textGem, numberGem, (int)GameManager.totalGem);
                break;
            case 2:
                SetTextDotween(textSoulStone, numberSoulStone, (int)GameManager.totalStone);
                break;
        }
    }
    void SetTextDotween(Text text, int start, int end) {
        // Counts from start to end over 0.75 s, then SetValue stores the new totals. For example,
        // with 100 cached and 150 live, the label runs from 100 to 150.
        DOTween.To(value => text.text = ((int)value).ToString(), start, end, 0.75f).SetEase(Ease.Linear).OnComplete(SetValue);
    }
    #endregion
    void SetValue() {
        numberCoin = (int)GameManager.totalCoin;
        numberGem = (int)GameManager.totalGem;
        numberSoulStone = (int)GameManager.totalStone;
    }
    public void SetPointRedAgain() {
        // Lets the system mission tab refresh its own red dots before the tab-bar dots are
        // recomputed.
        systemAll[0].GetComponent<MissionSystem>().SetPointRed();
        SetPointRed();
    }
    public void SetPointRed() {
        int count1 = 0, count2 = 0;
        for (int i = 0; i < DataController.ListMissionSystem.Count; i++)
        {
            // A system mission is only checked while its star is below the number of dataMission
            // rows with its id. If an id has 3 rows, star 2 is checked and star 3 is not.
            if (DataController.ListMissionSystem[i].starMission < CSVReader.dataMission.Count(x => x.id == DataController.ListMissionSystem[i].idMission)) 
            {
                // Finds the row for the mission's current star; the mission counts as claimable
                // once its progress reaches that row's maxprogress.
                DataMission mission = CSVReader.dataMission.ToList().Find(x => x.id == DataController.ListMissionSystem[i].idMission && x.star == DataController.ListMissionSystem[i].starMission);
                if (mission != null) {
                    if (DataController.ListMissionSystem[i].progress >= mission.maxprogress) {
                        count1++;
                    }
                }
            }
        }
        for (int i = 0; i < DataController.ListMissionDaily.Count; i++)
        {
            // Only daily missions still at star 0 whose id appears in GameManager.idMissionDaily
            // are considered.
            if (DataController.ListMissionDaily[i].starMission < 1 && checkInMissiondaily(DataController.ListMissionDaily[i].idMission))
            {
                DataMission mission = CSVReader.dataMission.ToList().Find(x => x.id == DataController.ListMissionDaily[i].idMission && x.star == DataController.ListMissionDaily[i].starMission);
                if (mission != null)
                {
                    if (DataController.ListMissionDaily[i].progress >= mission.maxprogress)
                    {
                        count2++;
                    }
                }
            }
        }
        if (count1 > 0)
        {
            pointRedQuestSystem.SetActive(true);
        }
        else
        {
            pointRedQuestSystem.SetActive(false);
        }
        if (count2 > 0)
        {
            pointRedQuestDaily.SetActive(true);
        }
        else
        {
            pointRedQuestDaily.SetActive(false);
        }
    }
    /// <summary>
    /// Linear search of the day's mission ids; it returns false when the array is empty.
    /// </summary>
    bool checkInMissiondaily(int id)
    {
        bool check = false;
        for (int i = 0; i < GameManager.idMissionDaily.Length; i++)
        {
            if (id == GameManager.idMissionDaily[i])
            {
                check = true; break;
            }
        }
        return check;
    }
}
