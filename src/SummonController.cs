/*
 * Runs a hero summon screen: single or ten pulls paid in gems, a single pull that is free once its
 * two-day cooldown ends, and the animation that reveals the rolled cards. A pull first rolls every
 * result into idStone and idHero and applies each to hero data at once through bonusQualityHero;
 * only after that does the map animation play. The map's Spine "end" event fills the card grid and
 * spawns a special stone. The stone receives this controller through _SummonCon, and the public
 * InstanceStoneAndCardHero reveals the card at countSummon. ShowBonus then either brings the next
 * stone or opens the grid, and countSummon against numberSummon decides which.
 */
using System.Collections;
using CodeStage.AntiCheat.Detectors;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class SummonController : MonoBehaviour
{
    /// <summary>
    /// Index of the event image currently in front of the top/bottom carousel; it wraps at both
    /// ends.
    /// </summary>
    private int _countEvent;
    /// <summary>
    /// Number of pulls in the current summon, 1 or 10; it bounds countSummon, the grid and the
    /// small-card loop.
    /// </summary>
    private int numberSummon;
    /// <summary>
    /// Index of the next card to reveal one by one; InstanceCardHero increments it after each
    /// reveal.
    /// </summary>
    private int countSummon;
    public Transform[] _allImageEvent;
    public SkeletonGraphic _mapHide;
    public Transform bgCircleBig, bgCircleSmall, pointStone, pointEff, pointParent;
    public Transform[] PointMidEff;
    public Transform[] PointEndEff;
    public Transform SourcePointInstanceCard;
    public Transform StoneSoul, pointBtnOneTime;
    public GameObject btnOneTime;
    /// <summary>
    /// Seconds left until the free single pull, starting from two days (172800). OnEnable
    /// recomputes it and RunTimeSingle counts it down.
    /// </summary>
    int timeCD = 2 * 24 * 3600;
    private GameObject _stoneBAS;
    public GameObject _all, stoneSpecial;
    private GameObject _stoneA;
    public GameObject[] allStone;
    public GameObject summonChance, LightSummon, CardAnim, CardAnimSmall, CardSummon;
    private GameObject _cardSum, _cardAnim;
    public GameObject AllCard, btnSkip, BtnConfirm;
    private GameObject _lightToStoneSoul;
    public GameObject textOneFree, textOnePrice, textGemOneTime;
    public Image SoulHero;
    private bool isFreeOneTime;
    /// <summary>
    /// Rolled hero ids per pull slot, sized for the ten-pull; idStone at the same index holds that
    /// slot's stone tier.
    /// </summary>
    private int[] idHero = new int[10];
    private int[] idStone = new int[10];
    public CardSummon[] _allCardEnd;
    private GameObject[] _lightSummon = new GameObject[4];
    private GameObject[] _cardAnimSmall = new GameObject[10];
    public MainController _Main;
    public Text textTime;
    public Text _textSoulHero;
    /// <summary>
    /// Gem cost of a single pull and of a ten-pull.
    /// </summary>
    int[] priceSummon = new int[2] { 150, 1400 };
    Vector3[] pointPath = new Vector3[3];
    Vector3[] pointPathTower = new Vector3[3];
    Vector3[] pointPathToStoneSoul = new Vector3[2];
    public Sprite[] spriteSoulHeroes;
    private System.DateTime Timenow;
    private int crrCount;


    private void OnEnable()
    {
        // Remaining cooldown is two days minus the time since the saved claim time. For example, 1
        // day 2 h 3 m 4 s elapsed gives 172800 - 93784 = 79016 seconds. The result goes zero or
        // negative once two days have passed, and the first tick then enables the free pull.
        Timenow = System.DateTime.Now;
        System.DateTime timePressOpen = System.DateTime.FromBinary(System.Convert.ToInt64(GameManager._saveTimeSummon));
        System.TimeSpan diferen = Timenow - timePressOpen;
        timeCD = 2 * 24 * 3600 - diferen.Seconds - (60 * diferen.Minutes) - (3600 * diferen.Hours) - (diferen.Days * 24 * 3600);
        RunTimeInvoke();

    }

    private void Start()
    {
       
      
        RunBGCricle();
        AllCard.SetActive(false);
        // Spine callbacks drive the reveal: Complete handles the end of "boom" and Event starts
        // the cards on the "end" event. OnDisable removes both handlers.
        _mapHide.AnimationState.Complete += AnimationComplete;
        _mapHide.AnimationState.Event += ActiveSkill;
        // In tutorial step 20 the single pull is forced free and the button is wrapped in the
        // tutorial overlay.
        if (GameManager.Tutorial == 20)
        {
            isFreeOneTime = true;
            SetFreeOneTime();
            TutorialSummon();
        }
    }
    GameObject tu, _tut;
    /// <summary>
    /// Spawns the tutorial text panel under pointParent and keeps it in _tut, which TutorialSummon
    /// and TutorialOneTimeBack use afterwards.
    /// </summary>
    void Tuttext(int idtext, int idImage)
    {
        _tut = Instantiate(Resources.Load("TutorialSweetDream")) as GameObject;
        _tut.GetComponent<TutorialText>().SettextAndImage(idtext, idImage);
        _tut.transform.SetParent(pointParent);
        _tut.transform.localScale = Vector3.one;
        _tut.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
    }
    void TutorialSummon()
    {

        tu = Instantiate(Resources.Load("Tutorial")) as GameObject;
        tu.transform.SetParent(pointParent);
        tu.transform.localScale = Vector3.one;
        tu.transform.position = btnOneTime.transform.position;
        tu.GetComponent<TutorialController>()._Object = gameObject;
        tu.GetComponent<TutorialController>().Image.gameObject.SetActive(false);

        // The real single-pull button is moved under the tutorial overlay as sibling 1, so tapping
        // it also advances the tutorial through the added listener. TutorialOneTimeBack moves it
        // back to pointBtnOneTime.
        btnOneTime.transform.SetParent(tu.transform);
        btnOneTime.transform.SetSiblingIndex(1);
        btnOneTime.GetComponent<Button>().onClick.AddListener(() => {
            if (tu != null && tu.GetComponent<TutorialController>() != null)
            {
                tu.GetComponent<TutorialController>().OnclickHandTutorial();
            }
        });
        Tuttext(45,-1);
        TutorialText tuttext = _tut.GetComponent<TutorialText>();
        tuttext._Object = tu;
        // The text's hide control and condition panel are also reparented into the overlay, and
        // the condition panel is shifted to x -600 with its y kept.
        tuttext.HideText.transform.SetParent(tu.transform);
        tuttext.HideText.transform.SetSiblingIndex(3);
        tuttext.Condition.transform.SetParent(tu.transform);
        tuttext.Condition.transform.SetSiblingIndex(1);
        tuttext.Condition.GetComponent<RectTransform>().anchoredPosition = new Vector2(-600, tuttext.Condition.GetComponent<RectTransform>().anchoredPosition.y);
    }
    public void TutorialOneTimeBack()
    {
        if (_tut != null)
        {
            _tut.GetComponent<TutorialText>().DestroyAll();
        }
        btnOneTime.transform.SetParent(pointBtnOneTime);
    }


    private void OnDisable()
    {
        _mapHide.AnimationState.Complete -= AnimationComplete;
        _mapHide.AnimationState.Event -= ActiveSkill;
    }

    private void RunBGCricle()
    {
        // Both rings spin forever at 25 s per turn in opposite directions. FastBeyond360 with 359°
        // makes each loop a near-full turn.
        bgCircleBig.DORotate(new Vector3(0f, 0f, 359f), 25, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
        bgCircleSmall.DORotate(new Vector3(0f, 0f, -359f), 25, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
    }

    public void OnclickTop()
    {
        _countEvent++;
        // Advancing past the last image wraps to the first; OnclickBot wraps the other way.
        if (_countEvent >= _allImageEvent.Length)
        {
            _countEvent = 0;
        }
        SetImageEvent(0);
    }

    public void OnclickBot()
    {
        _countEvent--;
        if (_countEvent < 0)
        {
            _countEvent = _allImageEvent.Length - 1;
        }
        SetImageEvent(1);
    }

    private void SetImageEvent(int type)
    {

        // Moves the image at _countEvent to y 0, scale 1 and topmost. The neighbour it came from
        // (the next one after Top, the previous one after Bot) tweens to y -100, scale 0.95. All
        // others snap to y -120 without a tween. For example, with four images and Top taking the
        // index from 3 to 0, image 1 becomes the half-visible neighbour.
        for (int i = 0; i < _allImageEvent.Length; i++)
        {
            if (i == _countEvent)
            {
                _allImageEvent[i].GetComponent<RectTransform>().DOAnchorPosY(0, 0.5f, false).SetEase(Ease.Linear);
                _allImageEvent[i].DOScale(1, 0.5f).SetEase(Ease.Linear);
                _allImageEvent[i].SetAsLastSibling();
            }
            else
            {
                if (type == 1)
                {
                    crrCount = _countEvent - 1;
                    if (crrCount < 0)
                    {
                        crrCount = _allImageEvent.Length - 1;
                    }
                }
                else
                {
                    crrCount = _countEvent + 1;
                    if (crrCount >= _allImageEvent.Length)
                    {
                        crrCount = 0;
                    }
                }
                if (i == crrCount)
                {
                    _allImageEvent[i].GetComponent<RectTransform>().DOAnchorPosY(-100, 0.5f, false).SetEase(Ease.Linear);
                    _allImageEvent[i].DOScale(0.95f, 0.5f).SetEase(Ease.Linear);
                }
                else
                {
                    _allImageEvent[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -120);
                }
            }
        }
    }

    public void OnclickSummonHeroOne()
    {
        // Paid pulls deduct gems before rolling. The free pull instead runs the time-cheat check
        // first and only then rolls.
        if (!isFreeOneTime)
        {
            if (GameManager.totalGem >= priceSummon[0])
            {
                GameManager.totalGem -= priceSummon[0];
                countSummon = 0;
                numberSummon = 1;
                AfterClickSummon();
            }
            else
            {
                ShowNotifice((int)Data.TypeNotifice.not_gem);
            }
        }
        else
        {
           
          StartCoroutine(CheckCheatSummonOne());
        }
    }
    bool isTimeCheating;

    IEnumerator CheckCheatSummonOne()
    {
        yield return CheckTimeCheat();
        // isTimeCheating keeps its last value when CheckTimeCheat skips the check because the
        // detector is missing; a check already running (a second tap) refuses this pull.
        if(isTimeCheating == false)
        {
            countSummon = 0;
            numberSummon = 1;
            AfterClickSummon();
            isFreeOneTime = false;
            AfterOpenOneTimeFree();
            SetFreeOneTime();
            RunTimeInvoke();
        }
        else
        {
            AdsVideoController.singleton.ShowNotifice("Cannot connect Server", 1, 0, transform);
        }
    }

    IEnumerator CheckTimeCheat()
    {
        // With no detector instance nothing is forced and isTimeCheating is left unchanged; a
        // check already running counts as cheating, so only the tap that started it is granted.
        if (TimeCheatingDetector.Instance != null && TimeCheatingDetector.Instance.IsCheckingForCheat)
        {
            isTimeCheating = true;
        }
        else if (TimeCheatingDetector.Instance != null)
        {
  
            yield return TimeCheatingDetector.Instance.ForceCheckEnumerator();
            // The detector can disappear while the forced check runs; that case is treated as
            // cheating.
            if(TimeCheatingDetector.Instance != null)
            {
                // Any error kind from the forced check, not just a detected cheat, blocks the free
                // pull.
                if (TimeCheatingDetector.Instance.LastError != TimeCheatingDetector.ErrorKind.NoError)
                {
                    isTimeCheating = true;
                }
                else
                {
                    isTimeCheating = false;
                }
            }
            else
            {
                isTimeCheating = true;
            }
        }
    }

    public void OnclickSummonHeroTen()
    {
        if (GameManager.totalGem >= priceSummon[1])
        {
            GameManager.totalGem -= priceSummon[1];
            countSummon = 0;
            numberSummon = 10;
            AfterClickSummon();
        }
        else
        {
            ShowNotifice((int)Data.TypeNotifice.not_gem);
        }
    }

    private void AfterClickSummon()
    {
        // Tutorial step 21 forces slot 0 to stone 0 with hero 2 instead of rolling, whatever
        // numberSummon is, and moves the tutorial on to step 22.
        if (GameManager.Tutorial == 21)
        {
            idStone[0] = 0;
            idHero[0] = 2;
            bonusQualityHero(idStone[0], idHero[0]);
            GameManager.Tutorial = 22;
        }
        else
        {
            for (int i = 0; i < numberSummon; i++)
            {
                if (numberSummon == 1)
                {
                    RandomHero(i);
                }
                else
                {

                    // In a ten-pull the last slot (index 9) always goes through SureHeroTwoStar;
                    // the other nine roll normally.
                    if (i == 9)
                    {
                        SureHeroTwoStar(i);
                    }
                    else
                    {
                        RandomHero(i);
                    }
                }
            }
        }
        _all.SetActive(false);

        // The map travels this three-point path at 800 units per second while scaling to 1.3 over
        // 1.5 s. RunBoomAnim only fires when the path ends.
        pointPathTower[2] = new Vector3(0, -720, 0);
        pointPathTower[1] = new Vector3(645, -880, 0);
        pointPathTower[0] = new Vector3(980, -720, 0);

        _mapHide.transform.DOScale(1.3f, 1.5f).SetEase(Ease.Linear);
        _mapHide.transform.DOLocalPath(pointPathTower, 800, PathType.CatmullRom, PathMode.TopDown2D, resolution: 10).SetSpeedBased(true).SetEase(Ease.Linear).OnComplete(RunBoomAnim) ;
    }

    private void SetAnimMap(string name, bool loop)
    {
        // Skips restarting an animation that is already playing on track 0. This needs a current
        // entry on that track.
        if (_mapHide.AnimationState.GetCurrent(0).animation.name != name)
        {
            _mapHide.AnimationState.SetAnimation(0, name, loop);
        }
    }

    private void RunBoomAnim()
    {
        // Loops "idle3" for one second, then plays "boom" once; AnimationComplete reacts when
        // "boom" finishes.
        SetAnimMap("idle3", true);
        StartCoroutine(BoomAnim());
    }

    private IEnumerator BoomAnim()
    {
        yield return new WaitForSeconds(1f);
        SetAnimMap("boom", false);
    }

    private void AnimationComplete(Spine.TrackEntry entry)
    {
        if (entry.animation.name == "boom")
        {
            SetAnimMap("idle2", true);
            // After the explosion the map is parked at x 2476 at scale 1.2. EndSummon later brings
            // it back to x 476.
            _mapHide.GetComponent<RectTransform>().anchoredPosition = new Vector2(2476, -720);
            _mapHide.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        }
    }

    private void ActiveSkill(Spine.TrackEntry entry, Spine.Event e)
    {
        if (e.Data.name == "end")
        {
            ShowCardSummon();
            InstanceStoneSpecial();
        }
    }

    /// <summary>
    /// Slots below numberSummon get their card data and stay hidden at scale 0 until
    /// DeleteAndOpenCard sets them to 1. Slots above it are turned off.
    /// </summary>
    private void ShowCardSummon()
    {
        for (int i = 0; i < _allCardEnd.Length; i++)
        {
            if (i < numberSummon)
            {
                _allCardEnd[i].gameObject.SetActive(true);
                _allCardEnd[i].gameObject.transform.localScale = Vector3.zero;
                _allCardEnd[i].SetCard(idStone[i], idHero[i]);
            }
            else
            {
                _allCardEnd[i].gameObject.SetActive(false);
            }
        }
    }

    public void InstanceStoneAndCardHero()
    {
        // The stone prefab is picked by the tier of the card at countSummon, so allStone must have
        // an entry for every tier the rolls produce.
        _stoneBAS = Instantiate(allStone[idStone[countSummon]], this.transform.position, Quaternion.identity);
        SetChild(_stoneBAS, pointStone);

        // Four light effects each fly a Catmull-Rom path from their mid point through their end
        // point back to this object in 1.2 s. DestroyLight removes them at the same moment.
        for (int j = 0; j < 4; j++)
        {
            _lightSummon[j] = Instantiate(LightSummon, this.transform.position, Quaternion.identity);
            SetChild(_lightSummon[j], pointEff);
            pointPath[2] = this.transform.position;
            pointPath[1] = PointEndEff[j].position;
            pointPath[0] = PointMidEff[j].position;
            _lightSummon[j].transform.DOPath(pointPath, pathType: PathType.CatmullRom, pathMode: PathMode.TopDown2D, resolution: 10, duration: 1.2f).
           SetEase(Ease.Linear);
        }
        Invoke("DestroyLight", time: 1.2f);
        InstanceCardAnim();
    }

    private void InstanceCardAnim()
    {
        _cardAnim = Instantiate(CardAnim, this.transform.position, Quaternion.identity);
        _cardAnim.transform.SetParent(pointStone);
        _cardAnim.transform.localScale = new Vector3(1, 1, 1);
        // The card animation lives 1.15 s before InstanceCardHero replaces it with the real card.
        Invoke("InstanceCardHero", time: 1.15f);
    }

    void InstanceCardHero()
    {
        if (_cardAnim != null)
        {
            Destroy(_cardAnim);
        }
        _cardSum = Instantiate(CardSummon, this.transform.position, Quaternion.identity);
        _cardSum.GetComponent<CardSummon>().SetCard(idStone[countSummon], idHero[countSummon]);
        _cardSum.transform.SetParent(pointStone);
        _cardSum.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        _cardSum.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
       
        // Heroes with a level above zero get the soul effect and a soul count label keyed by stone
        // tier (0 → x 1, 1 → x 3, 2 → x 15). Others go straight to ShowBonus after 2 s. In both
        // paths ShowBonus follows, because AfterToStoneSoul also schedules it.
        if (GameManager.levelHero[idHero[countSummon]] > 0)
        {
            InstanceLightToStoneSoul();
            SoulHero.sprite = spriteSoulHeroes[idHero[countSummon]];
            SoulHero.SetNativeSize();
            switch (idStone[countSummon])
            {
                case 0:
                    _textSoulHero.text = "x 1";
                    break;
                case 1:
                    _textSoulHero.text = "x 3";
                    break;
                case 2:
                     _textSoulHero.text = "x 15";
                    break;
            }
        }
        else
        {
            Invoke("ShowBonus", time: 2f);
        }

        // Incremented after the reveal, so ShowBonus sees how many cards have been shown so far.
        countSummon++;
    }

    private void InstanceLightToStoneSoul()
    {
        _lightToStoneSoul = Instantiate(LightSummon, this.transform.position, Quaternion.identity);
        SetChild(_lightToStoneSoul, pointEff);
        pointPathToStoneSoul[1] = StoneSoul.position;
        // The soul light bends through a random offset of up to ±200 x and ±100 y before reaching
        // StoneSoul, at 350 units per second.
        pointPathToStoneSoul[0] = _lightToStoneSoul.transform.position + new Vector3(UnityEngine.Random.Range(-200, 200), UnityEngine.Random.Range(-100, 100));

        _lightToStoneSoul.transform.DOPath(pointPathToStoneSoul, 350f, pathType: PathType.CatmullRom, pathMode: PathMode.TopDown2D, resolution: 10).SetSpeedBased().
        SetEase(Ease.Linear).OnComplete(AfterToStoneSoul);
    }

    private void AfterToStoneSoul()
    {
        // The soul stone pops from 0.5 to 1.8 scale with overshoot. ShowBonus hides it again.
        StoneSoul.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        StoneSoul.gameObject.SetActive(true);
        StoneSoul.transform.DOScale(1.8f, 0.5f).SetEase(Ease.OutBack);
        DestroyLightToStoneSoul();
        Invoke("ShowBonus", 2f);
    }

    private void DestroyLightToStoneSoul()
    {
        if (_lightToStoneSoul != null)
        {
            Destroy(_lightToStoneSoul);
        }
    }

    private void DestroyLight()
    {
        for (int i = 0; i < 4; i++)
        {
            if (_lightSummon[i] != null)
            {
                Destroy(_lightSummon[i]);
            }
        }
    }

    public void OnclickLibrary()
    {
        GameObject _library = Instantiate(Resources.Load("SelectMap/SystemAwekening")) as GameObject;
        _library.GetComponent<SystemAwekening>().pointParent = pointParent;
        SetChild(_library, pointParent);
    }

    public void OnclickSummonChance()
    {
        GameObject _summonChance = Instantiate(summonChance);
        SetChild(_summonChance, pointParent);
    }

    public void OnclickConfirm()
    {
        AllCard.SetActive(false);
        BtnConfirm.SetActive(false);
        EndSummon();
    }

    public void OnclickBack()
    {
        if (_Main != null)
        {
            _Main.OnMoveMap();
            _Main.SetMissionHaveHeroes();
        }
        Destroy(this.gameObject);
    }

    public void OnclickSkipTenTime()
    {
        // Cancelling the pending invokes keeps a scheduled ShowBonus or card spawn from firing
        // after the grid is open. Then every per-card object is removed and the grid is shown.
        CancelInvoke("ShowBonus");
        CancelInvoke("DestroyLight");
        CancelInvoke("InstanceCardHero");
        DestroyStoneBAS();
        DestroyLightToStoneSoul();
        if (_stoneA != null)
        {
            Destroy(_stoneA);
        }
        DestroyLight();
        StoneSoul.gameObject.SetActive(false);
        btnSkip.SetActive(false);
        AllCard.SetActive(true);
        StartCoroutine(ShowAllCard());
    }

    /// <summary>
    /// Gold stone with hero 3, 4 or 5 at 32%, 34% and 34%, granted like any other card.
    /// </summary>
    private void SureHeroTwoStar(int id)
    {
        // Roll 0–100: below 32 gives hero 3, 32 to 66 gives hero 4, the rest gives hero 5.
        idStone[id] = (int)Data.TypeCard.gold;
        float _random = UnityEngine.Random.Range(0f, 100f);
        if (_random < 32)
        {
            idHero[id] = 3;
        }
        else if (_random < 66)
        {
            idHero[id] = 4;
        }
        else
        {
            idHero[id] = 5;
        }
        bonusQualityHero(idStone[id], idHero[id]);
    }

    private void RandomHero(int id)
    {
        // Roll in [0, 1000). Below 945 is stone 0, split evenly over heroes 0–5 at
        // 158/158/158/157/157/157. From 945 to 995 (5%) is gold: 945–961 hero 3, 961–978 hero 4,
        // 978–995 hero 5. The top 0.5% is diamond with hero 6. For example, 950 gives gold hero 3.
        float _random = UnityEngine.Random.Range(0f, 1000f);
        if (_random < 945)
        {
            idStone[id] = 0;
            if (_random < 158)
            {
                idHero[id] = 0;
            }
            else if (_random < 316)
            {
                idHero[id] = 1;
            }
            else if (_random < 474)
            {
                idHero[id] = 2;
            }
            else if (_random < 631)
            {
                idHero[id] = 3;
            }
            else if (_random < 788)
            {
                idHero[id] = 4;
            }
            else
            {
                idHero[id] = 5;
            }

        }
        else if (_random < 995)
        {
            idStone[id] = (int)Data.TypeCard.gold;
            if (_random < 961)
            {
                idHero[id] = 3;
            }
            else if (_random < 978)
            {
                idHero[id] = 4;
            }
            else
            {
                idHero[id] = 5;
            }
        }
        else
        {
            idStone[id] = (int)Data.TypeCard.diamond;
            idHero[id] = 6; 
        }
        bonusQualityHero(idStone[id], idHero[id]);
    }

    private void bonusQualityHero(int _idStone, int _idHero)
    {
        // The stone tier is compared with the hero's quality. A higher tier raises the quality and
        // resets levelQuality, and no soul is given. An equal or lower tier adds souls (1, 3 or 30
        // by tier), but only if the hero was already owned.
        HeroInfo _hero = DataController.GetHeroByID(_idHero);
        if (_hero.quality < _idStone)
        {
            _hero.quality = _idStone;
            _hero.levelQuality = 0;
        }
        else
        {
            if (GameManager.levelHero[_idHero] > 0)
            {
                switch (_idStone)
                {
                    case 0:
                        _hero.soul += 1;
                        break;
                    case 1:
                        _hero.soul += 3;
                        break;
                    case 2:
                        _hero.soul += 30;
                        break;
                }
            }
        }
        // Unowned heroes become level 1, so a hero's first pull never grants souls. If support
        // talent 11 is learned they also gain 5 pointLevel.
        if (GameManager.levelHero[_idHero] <= 0)
        {
            GameManager.levelHero[_idHero] = 1;
            if (GameManager.levelTalentSupport[11] > 0)
            {
                _hero.pointLevel += 5;
            }
        }
    }

    private void InstanceStoneSpecial()
    {
        GameObject _stoneA = Instantiate(stoneSpecial);
        SetChild(_stoneA, pointStone);
        _stoneA.GetComponent<StoneSpecial>()._SummonCon = this.GetComponent<SummonController>();
        // Only when Tutorial is 22 and TutorialNoSave is 10 does the stone get a tutorial hand;
        // Tutorial then advances to 23.
        if (GameManager.Tutorial == 22 && GameManager.TutorialNoSave == 10)
        {
          
            TutChiCho(_stoneA);
            GameManager.Tutorial = 23;
        }
    }

    void TutChiCho(GameObject _st)
    {
        tu = Instantiate(Resources.Load("Tutorial")) as GameObject;
        tu.transform.SetParent(pointParent);
        tu.transform.localScale = Vector3.one;
        tu.transform.position = _st.transform.position;
        tu.GetComponent<TutorialController>().Image.gameObject.SetActive(false);
        
        tu.GetComponent<TutorialController>().BgMO.gameObject.SetActive(false);
        // The listener on the stone's button also advances the tutorial hand while the overlay
        // exists.
        _st.GetComponent<Button>().onClick.AddListener(() => {
            if (tu != null && tu.GetComponent<TutorialController>() !=null)
            {
                tu.GetComponent<TutorialController>().OnclickHandTutorial();
            }
        });
    }

    private void InstanceStoneSpecialContinue()
    {
        if (_stoneBAS != null)
        {
            // The previous stone slides off to x -1500 and is destroyed when the slide ends. The
            // new special stone slides in from x 1500 to the centre in the same 0.5 s.
            _stoneBAS.GetComponent<RectTransform>().DOAnchorPosX(-1500, 0.5f, false).SetEase(Ease.Linear).OnComplete(DestroyStoneBAS);
        }
        if (_cardSum != null)
        {
            Destroy(_cardSum);
        }
        _stoneA = Instantiate(stoneSpecial);
        _stoneA.transform.SetParent(pointParent);
        _stoneA.transform.localScale = Vector3.one;
        _stoneA.GetComponent<RectTransform>().anchoredPosition = new Vector2(1500, 0);
        _stoneA.GetComponent<RectTransform>().DOAnchorPosX(0, 0.5f, false).SetEase(Ease.Linear);
        _stoneA.GetComponent<StoneSpecial>()._SummonCon = this.GetComponent<SummonController>();
    }

    private void ShowBonus()
    {
        // More cards remain: the skip button shows and the next stone is brought in. Otherwise the
        // per-card objects are removed and the grid reveal starts.
        if (countSummon < numberSummon)
        {
            btnSkip.SetActive(true);
            InstanceStoneSpecialContinue();
        }
        else
        {
            DestroyStoneBAS();
            btnSkip.SetActive(false);
            AllCard.SetActive(true);
            StartCoroutine(ShowAllCard());
        }
        StoneSoul.gameObject.SetActive(false);
    }

    private void EndSummon()
    {
        _all.SetActive(true);
        _mapHide.GetComponent<RectTransform>().anchoredPosition = new Vector2(476, -720);
    }

    private void DestroyStoneBAS()
    {
        // Each object is checked separately because skipping, the stone slide and ShowBonus can
        // each have removed some of them already.
        if (_stoneBAS != null)
        {
            Destroy(_stoneBAS);
        }
        if (_cardSum != null)
        {
            Destroy(_cardSum);
        }
        if (_cardAnim != null)
        {
            Destroy(_cardAnim);
        }
    }

    private void SetChild(GameObject _child, Transform _pointParent)
    {
        _child.transform.SetParent(_pointParent);
        _child.transform.localScale = Vector3.one;
        _child.transform.localPosition = Vector3.zero;
        // The anchored position is zeroed too, so this works only for children with a
        // RectTransform.
        _child.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }

    private IEnumerator ShowAllCard()
    {
        // Small cards spawn 0.1 s apart, one per pull.
        for (int i = 0; i < numberSummon; i++)
        {
            InstanceCardAnimSmall(i);
            yield return new WaitForSeconds(0.1f);
        }
    }

    private void InstanceCardAnimSmall(int id)
    {
        _cardAnimSmall[id] = Instantiate(CardAnimSmall, SourcePointInstanceCard.position, Quaternion.identity);
        _cardAnimSmall[id].transform.SetParent(SourcePointInstanceCard);
        _cardAnimSmall[id].transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        // The first five cards start from y -200 and the rest from y -500, matching the two grid
        // rows.
        if (id < 5)
        {
            _cardAnimSmall[id].GetComponent<RectTransform>().anchoredPosition = new Vector2( 0, - 200);
        }
        else
        {
            _cardAnimSmall[id].GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -500);
        }
        // In a ten-pull each small card flies to its grid slot. In a single pull it flies to the
        // spawn point itself, and grid slot 0 is opened when it lands.
        if (numberSummon != 1)
        {
            _cardAnimSmall[id].transform.DOMove(_allCardEnd[id].transform.position, 0.8f).SetEase(Ease.Linear).OnComplete(()=> DeleteAndOpenCard(id));
        }
        else
        {
            _cardAnimSmall[id].transform.DOMove(SourcePointInstanceCard.position, 0.8f).SetEase(Ease.Linear).OnComplete(() => DeleteAndOpenCard(id));   
        }
      
    }

    private void DeleteAndOpenCard(int id)
    {
        // The confirm button appears once the only card or the tenth card (index 9) has landed.
        if (numberSummon == 1)
        {
            BtnConfirm.SetActive(true);
        }
        else if (id == 9)
        {
            BtnConfirm.SetActive(true);
        }
        _allCardEnd[id].transform.localScale = Vector3.one;
        Destroy(_cardAnimSmall[id]);

    }

    GameObject Noti;
    public void ShowNotifice(int type)
    {
        // Only one toast exists at a time; a new one replaces any still on screen.
        if (Noti != null)
        {
            Destroy(Noti);
        }
        Noti = Instantiate(Resources.Load("SelectMap/NotificeToast")) as GameObject;
        Noti.transform.SetParent(pointParent);
        Noti.transform.localPosition = Vector3.zero;
        Noti.transform.localScale = Vector3.one;
        Noti.transform.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 300, 0);
        Noti.GetComponent<NotificeController>().typeNotifice = type;
    }

    private void AfterOpenOneTimeFree()
    {
        // Saving the claim time as DateTime binary text lets OnEnable rebuild the remaining
        // cooldown later.
        timeCD = 2 * 24 * 3600;
        GameManager._saveTimeSummon = System.DateTime.Now.ToBinary().ToString();
    }


    private void RunTimeInvoke()
    {
        // Cancelling first keeps OnEnable and a claim from stacking two one-second tickers.
        CancelInvoke("RunTimeSingle");
        InvokeRepeating("RunTimeSingle", 0f, 1f);
    }

    void RunTimeSingle()
    {
        // When the count reaches zero the free pull turns on and the ticker stops. Otherwise the
        // label is refreshed.
        timeCD--;
        if (timeCD <= 0)
        {
            isFreeOneTime = true;
            SetFreeOneTime();
            CancelInvoke("RunTimeSingle");
        }
        else
        {
            SetTextTimeItem();
        }
    }

    private void SetTextTimeItem()
    {
        int seconds = timeCD % 60;
        int minutes = (timeCD / 60) % 60;
        // Hours are not wrapped at 24; for example, 79016 s shows as 21:56:56.
        int hours = timeCD / 3600;
        textTime.text = string.Format("{0:0}:{1:00}:{2:00}", hours, minutes, seconds);
    }

    private void SetFreeOneTime()
    {
        // Free shows only the free label. Otherwise the countdown, the price and the gem icon are
        // shown.
        if (isFreeOneTime)
        {
            textTime.gameObject.SetActive(false);
            textOneFree.SetActive(true);
            textOnePrice.SetActive(false);
            textGemOneTime.SetActive(false);
        }
        else
        {
            textTime.gameObject.SetActive(true);
            textOneFree.SetActive(false);
            textOnePrice.SetActive(true);
            textGemOneTime.SetActive(true);
        }
    }
}
