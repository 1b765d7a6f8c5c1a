/*
 * Runs the shop and inventory screen: it slides its panels in and out, spins two background
 * circles and keeps the coin, gem and soul counters in sync with GameManager. Once the slide-in
 * finishes, the inventory controller is told through EndAnimStart. Going back notifies the hero
 * screen and the main controller, then slides out and destroys the object. ShowNotifice keeps at
 * most one notice or toast alive at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using System.Globalization;

public class SystemShopInventory : MonoBehaviour {
    public GameObject _systemHr;
    public MainController _Main;
    public Transform pointParent, bgCircleBig, bgCircleSmall;
    public int idHr;
    public Text textCoin, textGem, textSoul;
    public RectTransform top, bgHero, bgBag, bgSelectHero;
    public SystemInventoryController _systemInven;
    /// <summary>
    /// The notice currently shown; ShowNotifice replaces it.
    /// </summary>
    private GameObject Noti;

    /// <summary>
    /// Fills the counters before the first frame, ahead of the per-frame refresh in Update.
    /// </summary>
    void Awake() {
        SetTextGemAndCoin();
    }

	void Start () {
        AnimStart(); RunBGCricle();
	}
    #region Anim
    void AnimStart() {
        top.DOAnchorPosY(469, 0.5f).SetEase(Ease.Linear);
        bgHero.DOAnchorPosX(-359, 0.5f).SetEase(Ease.Linear);
        bgBag.DOAnchorPosY(-119, 0.5f).SetEase(Ease.Linear);
        bgSelectHero.DOAnchorPosX(591, 0.5f).SetEase(Ease.Linear).OnComplete(FinishAnimStart);
    }
    void AnimEnd() {
        top.DOAnchorPosY(700, 0.25f).SetEase(Ease.Linear);
        bgHero.DOAnchorPosX(-1659, 0.25f).SetEase(Ease.Linear);
        bgBag.DOAnchorPosY(-591, 0.25f).SetEase(Ease.Linear);
        bgSelectHero.DOAnchorPosX(1391, 0.25f).SetEase(Ease.Linear).OnComplete(DestroyObject);
    }
    void FinishAnimStart() {
        _systemInven.EndAnimStart();
    }
    public void RunBGCricle() {
        // The two circles turn in opposite directions at one turn per 25 s and loop until the
        // object is destroyed.
        bgCircleBig.DORotate(new Vector3(0, 0, 359), 25, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
        bgCircleSmall.DORotate(new Vector3(0, 0, -359), 25, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
    }
    #endregion

    /// <summary>
    /// Rewrites all three counters every frame, so totals changed elsewhere show at once.
    /// </summary>
    void Update() {
        SetTextGemAndCoin();
    }
    #region title text text coin and gem
    void SetTextGemAndCoin() {
        textCoin.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", GameManager.totalCoin);
        textGem.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", GameManager.totalGem);
        textSoul.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", GameManager.totalStone);
    }
    #endregion

    #region onclick back
    public void OnclickBack() {
        if (_systemHr != null) {
            // SettextLevelHero receives 1 when leaving this screen.
            _systemHr.GetComponent<SystemHeroController>().SettextLevelHero(1);
        }
        if (_Main != null)
        {
            _Main.SetTutorial();
            _Main.SetPointRedInven();
            _Main.OnMoveMap();
        }
        AnimEnd();
    }
    void DestroyObject() {
        Destroy(gameObject);
    }
    #endregion
    /// <summary>
    /// typeNoti 0 loads a toast 300 units above pointParent's centre, and any other value loads a
    /// centred notice; type is passed to NotificeController as typeNotifice, and _obj only when
    /// given.
    /// </summary>
    public void ShowNotifice(int type, int typeNoti, GameObject _obj = null)
    {
        if (Noti != null)
        {
            Destroy(Noti);
        }
        if (typeNoti == 0)
        {
            Noti = Instantiate(Resources.Load("SelectMap/NotificeToast")) as GameObject;
        }
        else
        {
            Noti = Instantiate(Resources.Load("SelectMap/Notifice")) as GameObject;
        }
        Noti.transform.SetParent(pointParent);
        Noti.transform.localPosition = Vector3.zero;
        Noti.transform.localScale = Vector3.one;
        if (typeNoti == 0)
        {
            Noti.transform.GetComponent<RectTransform>().anchoredPosition = new Vector3(0,300,0);
        } else
        {
            Noti.transform.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0, 0);
        }
        if (_obj != null)
        {
            Noti.transform.GetComponent<NotificeController>()._Object = _obj;
        }
        Noti.GetComponent<NotificeController>().typeNotifice = type;
    }
}
