/*
 * Drives a hero-management screen: choosing one of the heroes, showing their stats, spending
 * upgrade stones on experience, and spending skill points on skills. Most actions change shared
 * GameManager arrays indexed by the selected hero (levelHero, expHero) and the HeroInfo record
 * from DataController, then call the Set* refresh methods to redraw from that state. Level-ups run
 * as a chain of DOTween bar animations through checkLevel and checkLevelUp, and isLevelUp blocks
 * hero switching and further upgrades until the chain ends. During the widgets tutorial, a
 * separate chain of public Tutorial* steps moves one highlighted control at a time into a tutorial
 * overlay.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using I2.Loc;
using CodeStage.AntiCheat.ObscuredTypes;
using DarkTonic.MasterAudio;
using Spine.Unity;

public class SystemHeroController : MonoBehaviour {

    public GameObject _windowStage, InfoSkill, btnUpLevel, EffLevelUp;
    private GameObject tu;
    public GameObject[] btnOn, btnOff, systemAllTab, SelectSkill, Quality, pointRedHero;
    public GameObject UIShowComment, btnBack;
    public Image[] ImageSkill, ImageIconHr, FrameIcon;
    public Image ClipExp, btnUpgradeSkill;
    public Button[] BoxHero;
    public Text[] levelSkill;
    public Text pointLevel, levelHero, TextStone, NameHero, desHero, textExp;
    public Text[] TexhMeshInfoPlayer, textTitleInfo;
    /// <summary>
    /// Localization key suffixes for the stat titles, in the same order SettextInfoHero fills
    /// TexhMeshInfoPlayer, so textTitleInfo must not be longer than these nine entries.
    /// </summary>
    private string[] Des = new string[] { "Damage", "HP", "Speed", "CritRate", "Armor", "ResistMagic", "AttackSpeed", "Evasion", "CDSkill" };
    public Transform bgCircleBig, bgCircleSmall, pointParent, Skill1, posAllSkill, btnQuit,posBtnUplevel;
    public GameObject _bgSkill;
    public SkeletonGraphic skeletonHr;
    private SkeletonDataAsset SDA;
    public Material _Gray;
    private HeroInfo _InfoHero;
    public SetDataHeroes _dataHr;
    public MainController _Main;
    public int idHr;
    private int idPos ,idSkill, countSkin;
    private GameObject _tut;
    public GameObject NotificeReset;
    private Tween _tween1, _tween3;
    /// <summary>
    /// Level-up animation state: _exp is the value the bar currently shows, _expHero is the target
    /// of the next bar tween, and _expThua is the experience still to be added after the current
    /// target.
    /// </summary>
    private float _expThua,_exp,_expHero;
    private int _expTrust;
    private bool isLevelUp;
    private GameObject Noti;
    /// <summary>
    /// Name tint per quality, indexed directly by HeroInfo.quality, so quality must stay within
    /// 0..2.
    /// </summary>
    private string[] colorQuality = new string[] { "#FFFFFF","#00F3FF","#53FF56"};
    private void Start()
    {
        // Start loads the data for the hero in idHr, then builds every part of the screen;
        // OnclickHero calls several of the same refreshers again and also sets the description
        // text and the quality badges.
        _InfoHero = DataController.GetHeroByID(idHr);
        SetPosIconHeroStart();
        RunBGCricle();
        SettitleInfo();
        SetSkeletonHero();
        SetSelect();
        SetImageIconHero();
        SettextLevelHero(1);
        OnclickHero(idHr);
        OnclickTabInfoAndSkill(0);
        SetImageSkill();
        SetPointRedHero();
        if (GameManager.Tutorial == Ttutorial.Widgets)
        {
            TutorialUpLevel();
        }
    }
    private void SetPosIconHeroStart()
    {
        // Locked heroes (level 0 or lower) are moved to the end of the sibling order, so they come
        // after the unlocked ones in the icon list.
        for (int i = 0; i < FrameIcon.Length; i++)
        {
            if (GameManager.levelHero[i] <= 0)
            {
                FrameIcon[i].transform.SetAsLastSibling();
            }
        }
    }
    private void RunBGCricle()
    {
        // Turning 359 degrees in FastBeyond360 mode makes a near-full turn every 25 seconds, and
        // the loop runs forever; the two circles spin in opposite directions.
        bgCircleBig.DORotate(new Vector3(0, 0, 359), 25f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
        bgCircleSmall.DORotate(new Vector3(0, 0, -359), 25f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
    }
    private void SettitleInfo()
    {
        for (int i = 0; i < textTitleInfo.Length; i++)
        {
            textTitleInfo[i].text = ScriptLocalization.Get("UIText/txt_"+Des[i]);
        }
    }
    private void Tuttext(int idtext,int idImage)
    {
        // Creates a tutorial text box under pointParent; idImage -1 is passed by later steps, and
        // the text prefab handles that value.
        _tut = Instantiate(Resources.Load("TutorialSweetDream")) as GameObject;
        _tut.GetComponent<TutorialText>().SettextAndImage(idtext,idImage);
        _tut.transform.SetParent(pointParent);
        _tut.transform.localScale = Vector3.one;
        _tut.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
    }
    private void TutorialUpLevel()
    {
        // Builds the tutorial overlay and moves the level-up button into it at sibling index 1, so
        // the button shows above the overlay while everything else stays covered.
        tu = Instantiate(Resources.Load("Tutorial")) as GameObject;
        tu.transform.SetParent(pointParent);
        tu.transform.localScale = Vector3.one;
        tu.transform.position = btnUpLevel.transform.position;
        tu.GetComponent<TutorialController>()._Object = this.gameObject;
        tu.GetComponent<TutorialController>().Image.gameObject.SetActive(false);
        tu.GetComponent<TutorialController>().HideHand();
        btnUpLevel.transform.SetParent(tu.transform);
        btnUpLevel.transform.SetSiblingIndex(1);
        // The added listener advances the tutorial when the player presses the real button; the
        // button's own upgrade handler still runs.
        btnUpLevel.GetComponent<Button>().onClick.AddListener(()=> 
        {
            tu.GetComponent<TutorialController>().OnclickHandTutorial();
        });
        Tuttext(14,0);
        var text = _tut.GetComponent<TutorialText>();
        text._Object = tu;
        // The text box's hide and condition objects are reparented into the overlay at fixed
        // sibling indices so they are drawn above it.
        text.HideText.transform.SetParent(tu.transform);
        text.HideText.transform.SetSiblingIndex(3);
        text.Condition.transform.SetParent(tu.transform);
        text.Condition.transform.SetSiblingIndex(1);
    }

    /// <summary>
    /// Second tutorial step: clears the old text, returns the level-up button to its home parent,
    /// and moves the overlay to the first skill icon. Needs tu to exist, so TutorialUpLevel must
    /// have run first.
    /// </summary>
    public void TutorialViewSkill()
    {
        if (_tut != null)
        {
            _tut.GetComponent<TutorialText>().DestroyAll();
        }
        btnUpLevel.transform.SetParent(posBtnUplevel);
        tu.transform.position = ImageSkill[0].transform.position;
        Skill1.transform.SetParent(tu.transform);
        Skill1.transform.SetSiblingIndex(1);
        ImageSkill[0].GetComponent<Button>().onClick.AddListener(() =>
        {
            tu.GetComponent<TutorialController>().OnclickHandTutorial();
        });
        Tuttext(21,-1);
        _tut.transform.SetParent(tu.transform);
        _tut.transform.SetSiblingIndex(1);
    }

    /// <summary>
    /// Third step: puts the skill icon back under posAllSkill and highlights the skill upgrade
    /// button in the same way.
    /// </summary>
    public void TutorialUpSkill()
    {
        if (_tut != null)
        {
            _tut.GetComponent<TutorialText>().DestroyAll();
        }
        Skill1.transform.SetParent(posAllSkill);
        tu.transform.position = btnUpgradeSkill.transform.position;
        btnUpgradeSkill.transform.SetParent(tu.transform);
        btnUpgradeSkill.transform.SetSiblingIndex(1);
        btnUpgradeSkill.GetComponent<Button>().onClick.AddListener(() =>
        {
            tu.GetComponent<TutorialController>().OnclickHandTutorial();
        });
        Tuttext(15, -1);
        _tut.transform.SetParent(tu.transform);
        _tut.transform.SetSiblingIndex(1);
    }

    /// <summary>
    /// Last step: returns the upgrade button to the skill panel and highlights the quit button;
    /// setting type to 1 and showing the hand changes how the overlay behaves for this step.
    /// </summary>
    public void TutorialQuit()
    {
        if (_tut != null)
        {
            _tut.GetComponent<TutorialText>().DestroyAll();
        }
        btnUpgradeSkill.transform.SetParent(InfoSkill.transform);
        tu.transform.position = btnQuit.position;
        tu.GetComponent<TutorialController>().type = 1;
        tu.GetComponent<TutorialController>().ShowHand();
        btnQuit.transform.SetParent(tu.transform);
        btnQuit.transform.SetSiblingIndex(1);
        btnQuit.GetComponent<Button>().onClick.AddListener(() =>
        {
            tu.GetComponent<TutorialController>().OnclickHandTutorial();
        });
        Tuttext(12, -1);
        _tut.transform.SetParent(tu.transform);
        _tut.transform.SetSiblingIndex(1);
    }

    private void SetClipExp()
    {
        // The level is clamped to 1 so a locked hero still reads maxExpLevelHero[0]; from level 30
        // on the bar is shown empty.
        int _maxlv = GameManager.levelHero[idHr];
        if (_maxlv < 1)
        {
            _maxlv = 1;
        }
        if (_maxlv < 30)
        {
            ClipExp.fillAmount = GameManager.expHero[idHr] / GameManager.maxExpLevelHero[_maxlv - 1];
        }
        else
        {
            ClipExp.fillAmount = 0f;
        }
       
    }
    private void SettextStone()
    {
        // German number formatting groups thousands with dots, e.g. 1234567 stones shows as
        // "1.234.567".
        TextStone.text = string.Format(System.Globalization.CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", GameManager.totalStone);
    }
    private void SetImageIconHero()
    {
        for (int i = 0; i < ImageIconHr.Length; i++)
        {
            // Applied after SetSelect in Start, so a locked hero's frame stays gray even when that
            // hero is the selected one.
            if (GameManager.levelHero[i] <= 0)
            {
                ImageIconHr[i].material = _Gray;
                FrameIcon[i].material = _Gray;
            }
        }
    }
    private void SetImageSkill()
    {
        for (int i = 0; i < ImageSkill.Length; i++)
        {
            if (ImageSkill[i] != null)
            {
                // Icons are numbered six per hero: for hero 2, skill slot 1 loads "IconSkill/13".
                Sprite s = Resources.Load<Sprite>("IconSkill/" + (i + (idHr * 6)).ToString());
                ImageSkill[i].sprite = s;
                ImageSkill[i].SetNativeSize();
                if (GameManager.levelHero[idHr] > 0)
                {
                    // Skills not learned yet, and every skill of a locked hero, are shown gray
                    // with "Level 1" as a preview instead of their stored level.
                    if (_InfoHero.lvlSk[i] > 0)
                    {
                        ImageSkill[i].material = null;
                        levelSkill[i].text = ScriptLocalization.Get("UIText/txt_AUI_Level") + _InfoHero.lvlSk[i].ToString();
                    }
                    else
                    {
                        ImageSkill[i].material = _Gray;
                        levelSkill[i].text = ScriptLocalization.Get("UIText/txt_AUI_Level") + "1";
                    }
                }
                else
                {
                    ImageSkill[i].material = _Gray;
                    levelSkill[i].text = ScriptLocalization.Get("UIText/txt_AUI_Level") + "1";
                }
            }
        }
    }
    private void SetQuality()
    {
        for(int i = 0; i < Quality.Length; i++)
        {
            if (i == _InfoHero.quality)
            {
                Quality[i].SetActive(true);
            }
            else
            {
                Quality[i].SetActive(false);
            }
        }
    }
    private void SetSelect()
    {
        // Only the selected hero's frame is shown in color, and its button is disabled so
        // selecting it again does nothing.
        for (int i = 0; i < FrameIcon.Length; i++)
        {
            if (i == idHr)
            {
                FrameIcon[i].material = null;
                BoxHero[i].interactable = false;
            }
            else
            {
                FrameIcon[i].material = _Gray;
                BoxHero[i].interactable = true;
            }
        }
    }
    public void OnclickBack()
    {
        // Unity destroys the object at the end of the frame, so the calls below still run and
        // update the stage window and main screen.
        Destroy(this.gameObject);
        if (_windowStage != null)
        {
            _windowStage.GetComponent<WindowStageController>().SetAnimAndPosAnim();
        }
        if (_Main != null)
        {
            _Main.SetMissionlevelHero();
            _Main.SetPointRedHero();
            _Main.OnMoveMap();
            if (GameManager.Tutorial == Ttutorial.InfomationHero)
            {
                _Main.SetTutorial();
            }
        }
       
    }

    public void OnclickInventory()
    {
        GameObject child = Instantiate(Resources.Load("SelectMap/systemInventory")) as GameObject;
        SystemShopInventory s = child.GetComponent<SystemShopInventory>();
        s.idHr = idHr;
        s._systemHr = this.gameObject;
        s.pointParent = pointParent;
        SetChild(child);
    }
    public void OnclickTabInfoAndSkill(int id)
    {
        // There are exactly two tabs (info and skill); the chosen one is shown and its on-button
        // is activated.
        for(int i = 0; i < 2; i++)
        {
            if (i == id)
            {
                btnOn[i].SetActive(true);
                btnOff[i].SetActive(false);
                systemAllTab[i].SetActive(true);
            }
            else
            {
                btnOn[i].SetActive(false);
                btnOff[i].SetActive(true);
                systemAllTab[i].SetActive(false);
            }
        }
    }
    public void OnclickResetSkill()
    {
        // A reset needs an unlocked hero and at least 150 gems; if so it only opens the confirm
        // dialog, and OnclickOKReset does the reset.
        if (GameManager.levelHero[idHr] > 0)
        {
            if (GameManager.totalGem >= 150)
            {
                NotificeReset.SetActive(true);
            }
            else
            {
                ShowNotifice(13);
            }
        }
        else
        {
            ShowNotifice(20);
        }
    }
    public void OnclickOKReset()
    {
        GameManager.totalGem -= 150;
        // All skill points are given back by setting the pool to the hero's level, plus 5 when
        // talent entry 11 is above 0; e.g. level 12 with that talent gives 17 points, and all
        // skill levels go back to 0.
        _InfoHero.pointLevel = GameManager.levelHero[idHr];
        if (GameManager.levelTalentSupport[11] > 0)
        {
            _InfoHero.pointLevel += 5;
        }
        for (int i = 0; i < _InfoHero.lvlSk.Length; i++)
        {
            _InfoHero.lvlSk[i] = 0;
        }
        SetTextPointSkill();
        SetImageSkill();
        SetPointRedHero();
        InfoSkill.GetComponent<InfoSkillHeroController>().SetInfoSkill(idHr, idSkill, _InfoHero);
        NotificeReset.SetActive(false);
    }
    public void OnclickNoReset()
    {
        NotificeReset.SetActive(false);
    }
    private void SetChild(GameObject child)
    {
        child.transform.SetParent(pointParent);
        child.transform.localScale = Vector3.one;
        child.transform.localPosition = Vector3.zero;
        child.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }
    public void OnclickHero(int idHero)
    {
        // Switching heroes is ignored while a level-up animation is running, because that chain
        // keeps indexing GameManager arrays with idHr.
        if (isLevelUp) return;
        switch (idHero)
        {
            case 0:
                // Only ids 0 to 2 have a voice line; other ids switch with no sound.
                MasterAudio.FireCustomEvent("PlayKnightVoice", this.transform);
                break;
            case 1:
                MasterAudio.FireCustomEvent("PlayArcherVoice", this.transform);
                break;
            case 2:
                MasterAudio.FireCustomEvent("PlayTankerVoice", this.transform);
                break;
        }
        idHr = idHero;
        _InfoHero = DataController.GetHeroByID(idHr);
        SetSelect();
        SetTextPointSkill();
        SetSkeletonHero();
        SetQuality();
        SetImageSkill();
        HideSelectSkill();
        SettextLevelHero(1);
        // The skill detail panel is closed because the chosen idSkill belonged to the previous
        // hero.
        InfoSkill.SetActive(false);
        desHero.text = ScriptLocalization.Get("HeroDescription/Hero_description" + (idHr + 1));
        if (UIShowComment.activeSelf)
        {
            UIShowComment.GetComponent<CommentListController>().ChangeHero(idHr);
        }
    }
    private void HideSelectSkill()
    {
        for(int i = 0; i < SelectSkill.Length; i++)
        {
            SelectSkill[i].SetActive(false);
        }
    }
    private void SetTextPointSkill()
    {
        pointLevel.text = _InfoHero.pointLevel.ToString();
    }
    public void SetSkeletonHero()
    {
        // Skeleton data is loaded by hero id, and the shown skin starts from the hero's quality.
        SDA = Resources.Load<SkeletonDataAsset>("SkeletonHero/"+idHr);
        skeletonHr.skeletonDataAsset = SDA;
        countSkin = _InfoHero.quality;
        SetSkin();
        // The "+N" suffix only appears when levelQuality is above 0; e.g. quality 1 and
        // levelQuality 2 adds "<color=#00F3FF>+2</color>" after the name.
        NameHero.text = ScriptLocalization.Get("HeroDescription/Hero_name" + (idHr + 1)) + "<color="+ colorQuality[_InfoHero.quality] + ">" + (_InfoHero.levelQuality > 0 ? "+" + _InfoHero.levelQuality : string.Empty) + "</color>";
    }
    private void SetSkin()
    {
        // Skin index 0..2 maps to "set 1".."set 3"; the arrow handlers keep countSkin in that
        // range.
        switch (countSkin)
        {
            case 0:
                skeletonHr.initialSkinName = "set 1";
                break;
            case 1:
                skeletonHr.initialSkinName = "set 2";
                break;
            case 2:
                skeletonHr.initialSkinName = "set 3";
                break;
        }
        // Initialize(true) rebuilds the skeleton with the new data and skin, and the
        // world-transform and mesh updates draw the new pose at once instead of on the next
        // update.
        skeletonHr.Initialize(true);
        skeletonHr.Skeleton.UpdateWorldTransform();
        skeletonHr.UpdateMesh();
        // The animation listener is registered again on the rebuilt skeleton.
        skeletonHr.GetComponent<AnimHeroPicked>().ListenEvent();
    }
    public void OnclickArrowRight()
    {
        if(countSkin < 2)
        {
            countSkin += 1;
            SetSkin();
        }
    }
    public void OnclickArrowLeft()
    {
        if(countSkin > 0)
        {
            countSkin -= 1;
            SetSkin();
        }
    }
    /// <summary>
    /// Stores the chosen skill in idSkill, which OnclickUpgradeSkillHero and OnclickOKReset use
    /// later, highlights it and opens the detail panel.
    /// </summary>
    public void OnclickSkillHero(int _idSkill)
    {
        idSkill = _idSkill;
        for(int i = 0; i < SelectSkill.Length; i++)
        {
            if (i == idSkill)
            {
                SelectSkill[i].SetActive(true);
            }
            else
            {
                SelectSkill[i].SetActive(false);
            }
        }
        MasterAudio.PlaySound("UISFX", 1f, null, 0f, "openPaperScroll", null, false, false);
        InfoSkill.SetActive(true);
        InfoSkill.GetComponent<InfoSkillHeroController>().SetInfoSkill(idHr, idSkill, _InfoHero);
    }
    public void CloseInfoSkill()
    {
        MasterAudio.PlaySound("UISFX", 1f, null, 0f, "closePaperScroll", null, false, false);
        InfoSkill.SetActive(false);
        HideSelectSkill();
    }
 
    public void OnclickUpgradeSkillHero()
    {
        if (GameManager.levelHero[idHr] > 0)
        {
            // The required hero level is looked up by the skill's current level: a skill at level
            // 2 needs at least levelRequiedSkill[idHr][idSkill][2].
            if (GameManager.levelHero[idHr] >= GameManager.levelRequiedSkill[idHr][idSkill][_InfoHero.lvlSk[idSkill]])
            {
                if (_InfoHero.pointLevel > 0)
                {
                    // Spends one point and raises the skill, then refreshes the icons, the detail
                    // panel, the point count and the red badges to match.
                    _InfoHero.pointLevel -= 1;
                    _InfoHero.lvlSk[idSkill] += 1;
                    SetImageSkill();
                    InfoSkill.GetComponent<InfoSkillHeroController>().SetInfoSkill(idHr, idSkill, _InfoHero);
                    GameObject eff = Instantiate(Resources.Load("SelectMap/EffUpSkill")) as GameObject;
                    eff.transform.SetParent(ImageSkill[idSkill].transform);
                    eff.transform.localPosition = Vector3.zero;
                    eff.transform.localScale = Vector3.one;
                    // The upgrade effect removes itself after 0.6 seconds.
                    Destroy(eff, 0.6f);
                    EventManager.TriggerEvent("MissionSystem", 61, 1);
                    SetTextPointSkill();
                    SetPointRedHero();
                }
                else
                {
                    ShowNotifice(15);
                }
            }
            else
            {
                ShowNotifice(4);
            }
        }
        else
        {
            ShowNotifice(20);
        }
    }
    public void OnclickUpgradeLevelHero()
    {
        if (GameManager.levelHero[idHr] > 0)
        {
            // Upgrades are only allowed below level 35 and not during a running level-up; in that
            // case the press does nothing and no toast is shown.
            if (GameManager.levelHero[idHr] < 35 && isLevelUp == false)
            {
                if (GameManager.totalStone >= 10)
                {
                    MasterAudio.FireCustomEvent("ExpUp", this.transform);
                    GameManager.totalStone -= 10;
                    _expHero = GameManager.expHero[idHr];
                    _exp = _expHero;
                    // Each 10-stone upgrade gives 100 exp plus one fiftieth of this level's
                    // requirement; e.g. a 1000-exp level gives 100 + 20 = 120.
                    _expTrust = 100 + (int)(GameManager.maxExpLevelHero[GameManager.levelHero[idHr] - 1] / 50f);
                    // The bar starts from the old stored exp and is animated forward by the gain;
                    // the stored value is updated right away, before any animation.
                    _expThua = _expTrust;
                    GameManager.expHero[idHr] += _expTrust;
                    checkLevel();
                    EventManager.TriggerEvent("MissionSystem", 60, 1);
                    EventManager.TriggerEvent("MissionSystem", 1005, 1);
                }
                else
                {
                    ShowNotifice(9);
                }
            }
               
        }
        else
        {
            ShowNotifice(20);
        }
                 
    }
    /// <summary>
    /// Runs when a bar tween to full ends: empties the bar, raises the level, grants one skill
    /// point and recomputes energy, then calls checkLevel again so leftover exp can trigger another
    /// level.
    /// </summary>
    private void checkLevelUp()
    {
        _expHero = 0;
        _exp = 0;
        ClipExp.fillAmount = 0;
        GameManager.levelHero[idHr]++;
        _InfoHero.pointLevel++;
        HeroStat st = DataController.GetStatHeroByID(idHr);
        // Energy grows linearly with level: at level 5 it is curEnergy + 4 * iEnergy.
        _InfoHero.energy = st.curEnergy + st.iEnergy * (GameManager.levelHero[idHr]-1);
        skeletonHr.GetComponent<AnimHeroPicked>().SetAnimWin();
        levelHero.text = GameManager.levelHero[idHr].ToString();
        InstanceEffLevelUp();
        SetTextPointSkill();
        checkLevel();
    }
    private void InstanceEffLevelUp()
    {
        GameObject _eff = Instantiate(EffLevelUp);
        _eff.transform.SetParent(skeletonHr.transform);
        _eff.transform.localPosition = Vector3.zero;
        _eff.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        // The level-up effect removes itself after 0.8 seconds.
        Destroy(_eff, 0.8f);
    }

    /// <summary>
    /// Tween target for the exp bar: each set turns the shown exp into a fill fraction of the
    /// current level's requirement. The level is only raised after the fill tween ends, so a
    /// level-up fills the bar to exactly 1.
    /// </summary>
    public float runClipExp
    {
        get
        {
            return _exp;
        }
        set
        {
            _exp = value;
            ClipExp.fillAmount = _exp / GameManager.maxExpLevelHero[GameManager.levelHero[idHr] - 1];
        }
    }
    private void checkLevel()
    {
        // Example: stored exp 950, requirement 1000, gain 120 gives 1070. The bar tweens to 1000
        // with 70 left over and stored exp becomes 70; checkLevelUp then raises the level and
        // calls checkLevel again, which goes to the else branch and animates 0 to 70.
        if(GameManager.expHero[idHr] >= (int)GameManager.maxExpLevelHero[GameManager.levelHero[idHr] - 1])
        {
            isLevelUp = true;
            _expHero = GameManager.maxExpLevelHero[GameManager.levelHero[idHr] - 1];
            _expThua = GameManager.expHero[idHr] - (int)GameManager.maxExpLevelHero[GameManager.levelHero[idHr] - 1]; 
            GameManager.expHero[idHr] -= (int)GameManager.maxExpLevelHero[GameManager.levelHero[idHr] - 1];
            DOTween.To(() => runClipExp, x => runClipExp = x, _expHero, 0.3f).SetEase(Ease.Linear).OnComplete(checkLevelUp);
            // Stored exp is set to 0 when the level read here is 35.
            if (GameManager.levelHero[idHr] == 35)
            {
                GameManager.expHero[idHr] = 0;
            }
        }
        else
        {
                // No more level-ups: the bar target moves forward by the remaining exp, and
                // clearing isLevelUp lets input through again.
                isLevelUp = false;
                _expHero += _expThua;
                // Any earlier bar tween is jumped to its end first, so quick repeated presses do
                // not leave two tweens setting the bar at once.
                if (_tween3 != null) _tween3.Complete();
                _tween3 = DOTween.To(() => runClipExp, x => runClipExp = x, _expHero, 0.3f).SetEase(Ease.Linear);
                // Type 0 refreshes the texts but not the bar, so the running tween keeps control
                // of the bar.
                SettextLevelHero(0);
           
        }
    }
    public void SettextLevelHero(int type)
    {
        // Level is clamped to 1 so locked heroes show "Level 1" and can index the requirement
        // table; from level 30 the exp text shows the max label.
        int _maxlvl =  GameManager.levelHero[idHr];
        if (_maxlvl < 1)
        {
            _maxlvl = 1;
        }
        levelHero.text = ScriptLocalization.Get("UIText/txt_AUI_Level") + _maxlvl.ToString();
        if (_maxlvl < 30)
        {
            textExp.text = GameManager.expHero[idHr] + "/" + GameManager.maxExpLevelHero[_maxlvl - 1];
        }
        else
        {
            textExp.text = ScriptLocalization.Get("UIText/txt_AUI_Max");
        }

        SettextInfoHero();
        if (type == 1)
        {
            SetClipExp();
        }
        SettextStone();
    }
    private void SettextInfoHero()
    {
        // SetDataInfo recalculates the totals for this hero before they are read; the cooldown
        // value gets a percent sign.
        _dataHr.SetDataInfo(idHr);
        TexhMeshInfoPlayer[0].text = _dataHr.sumAtk.ToString();
        TexhMeshInfoPlayer[1].text = _dataHr.sumHp.ToString();
        TexhMeshInfoPlayer[2].text = _dataHr.sumSpeed.ToString();
        TexhMeshInfoPlayer[3].text = _dataHr.sumCrit.ToString();
        TexhMeshInfoPlayer[4].text = _dataHr.sumArmor.ToString();
        TexhMeshInfoPlayer[5].text = _dataHr.sumAntiMagic.ToString();
        TexhMeshInfoPlayer[6].text = _dataHr.sumAtkSpeed.ToString();
        TexhMeshInfoPlayer[7].text = _dataHr.sumDodge.ToString();
        TexhMeshInfoPlayer[8].text = _dataHr.sumTimeCd.ToString()+" %";
    }

    public void ShowNotifice(int type)
    {
        // Only one toast exists at a time: an older one is destroyed before the new one is placed
        // 200 units above the center of pointParent.
        if (Noti != null)
        {
            Destroy(Noti);
        }
        Noti = Instantiate(Resources.Load("SelectMap/NotificeToast")) as GameObject;
        Noti.transform.SetParent(pointParent);
        Noti.transform.localPosition = Vector3.zero;
        Noti.transform.localScale = Vector3.one;
        Noti.GetComponent<RectTransform>().anchoredPosition = new Vector3(0f, 200f, 0f);
        Noti.GetComponent<NotificeController>().typeNotifice = type;
    }
    public void SetPointRedHero()
    {
        // Loops over every hero in ListHeroInfo, so pointRedHero and levelHero need at least that
        // many entries; a badge shows only for unlocked heroes with unspent points.
        for (int i = 0; i < DataController.ListHeroInfo.Count; i++)
        {
            if (GameManager.levelHero[i] > 0)
            {
                HeroInfo _info = DataController.GetHeroByID(i);
                if (_info.pointLevel > 0)
                {
                    pointRedHero[i].SetActive(true);
                }
                else
                {
                    pointRedHero[i].SetActive(false);
                }
            }
            else
            {
                pointRedHero[i].SetActive(false);
            }
        }
    }
    public void OnclickAwekening()
    {
        // Opens the awakening window for the current hero as a child of pointParent; idBtnAll is
        // set to 1 for this window.
        GameObject child = Instantiate(Resources.Load("SelectMap/SystemAwekening")) as GameObject;
        SystemAwekening s = child.GetComponent<SystemAwekening>();
        s.pointParent = pointParent;
        s.idHr = idHr;
        s.idBtnAll = 1;
        SetChild(child);
    }

    public void OnclickBtnShowComment()
    {
        _bgSkill.SetActive(false);
        UIShowComment.SetActive(true);
        // The comment list gets the hero id as a string, and the hot comments are loaded right
        // away; the skill background and back button stay hidden until AfterReturn.
        UIShowComment.GetComponent<CommentListController>().idHr = idHr + "";
        UIShowComment.GetComponent<CommentListController>().OnclickHotComment();
        btnBack.SetActive(false);
    }

    public void AfterReturn()
    {
        // Called when leaving the comment view; shows the parts that OnclickBtnShowComment hid.
        _bgSkill.SetActive(true);
        btnBack.SetActive(true);
    }
}
