/*
 * Runs a Unity hero inventory screen. It shows the picked hero's Spine model, equipped slots and
 * animated stats, lays bag items into sorted slots, splits total energy into potion stacks, and
 * handles equip, unequip, sell, enhancement and hero level-up. Ownership lives in
 * DataController.ItemBags: isUse is -1 for a bag item or the wearing hero's id, and posList must
 * equal the list index. Equip, unequip and sell edit that list, then DeleteChild resets countItem
 * and the bag is rebuilt from it. SetInfoItem must run before any action on the picked item, and a
 * chain of tutorial steps lifts one button at a time into a shared overlay.
 */
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class SystemInventoryController : MonoBehaviour {

    public Spine.Unity.SkeletonGraphic skeletonHr;
    /// <summary>
    /// Skeleton data loaded from Resources for the current hero in SetSkeletonHero and handed to
    /// skeletonHr before it is rebuilt.
    /// </summary>
    Spine.Unity.SkeletonDataAsset SDA;
    /// <summary>
    /// Indexed by item type: slot N shows whatever item of type N the current hero wears, and
    /// Bg_IndexEquiped[N] holds that item's levelID, or -1 when the slot is empty.
    /// </summary>
    public GameObject[] itemEquiped;
    /// <summary>
    /// Only entries below GameManager.totalSlotBag are shown. BG_itemNotEquip[i] holds the i-th bag
    /// item in sorted order, so these arrays need at least as many entries as there are unequipped
    /// items.
    /// </summary>
    public GameObject[] boxItemNotEquip;
    public GameObject[] BG_itemNotEquip;
    public GameObject[] Bg_IndexEquiped;
    /// <summary>
    /// Potion stacks are put into these slots in order, one per SpawnEnergy call, using countP as
    /// the next free index.
    /// </summary>
    public GameObject[] Bg_potionEnergy;
    public GameObject[] AllBag;
    public GameObject Item;
    public GameObject Potion;
    public GameObject obj;
    /// <summary>
    /// Indexed by hero id. The Selected marker is moved under the entry for idHr, and locked heroes
    /// are pushed to the end.
    /// </summary>
    public GameObject[] iconPick;
    public GameObject bgUpgrade;
    public GameObject EffLevelUp;
    public DetailItemController DetailItem;

    public Image[] ImageIconHero;
    public Image[] FrameHero;
    public Image[] FrameItemNotEquip;
    public Image[] TitleBag;
    public Image ClipExp;
    public Image clipEnergyHero;
    public Transform Selected;
    public Transform SelectItemNotEquip;
    public Transform SelectItemEquiped;
    public Transform SelectLight;
    public Transform BoxBag;

    public Transform btnEquip;
    public Transform btnUpgrade;
    public Transform btnUpgradeCoin;
    public Transform btnQuit;
    public Transform pointBtn;
    public Transform pointBtnUpCoin;

    public Text[] TexhMeshInfoPlayer;
    public Text[] TextMeshTitleInfo;
    public Text TextLevelHero;
    public Text textMeshNumberItem;
    public Text textNumberPotion;
    public Text textEnergyHero;
    public Text textExp;
    public int idHr;
    /// <summary>
    /// Next free bag slot during a rebuild. DeleteChild sets it to 0, and each bag item instanced
    /// increments it, so after a rebuild it equals the number of unequipped items.
    /// </summary>
    public int countItem;
    /// <summary>
    /// Next free potion slot. It is reset to 0 before every potion rebuild.
    /// </summary>
    int countP;
    /// <summary>
    /// Percent of the item's base stats added per successful enhancement. SetLvMax sets it from the
    /// item colour (10, 20 or 35).
    /// </summary>
    int hs;
    int priceUpgradeCoin;
    int priceUpgradeGem;
    /// <summary>
    /// Hero scroll position in page units, from 0 to 2. Size reads and writes it, and the arrow
    /// buttons tween it.
    /// </summary>
    float count;
    /// <summary>
    /// Set by Setclick. While true, OpenScroll leaves the recommendation highlight visible.
    /// HideSelectEquip clears it.
    /// </summary>
    bool isClick;
    float a;
    /// <summary>
    /// Localization key suffixes in the same order as the stat rows in SetAlltext: index 0 is
    /// attack, 8 is skill cooldown. TextMeshTitleInfo must not have more than these nine entries.
    /// </summary>
    string[] Des = { "Damage", "HP", "Speed", "CritRate", "Armor", "ResistMagic", "AttackSpeed", "Evasion", "CDSkill" };
    /// <summary>
    /// Bag item objects. After SapXep their order is the slot order, so entry i sits in
    /// BG_itemNotEquip[i].
    /// </summary>
    List<GameObject> ListAllItem = new List<GameObject>();
    /// <summary>
    /// For the four bag sprite arrays below, index 0 is the empty-slot look and index colorItem + 1
    /// is the look for an item of that colour.
    /// </summary>
    public Sprite[] spriteFrameItemNotEquip;
    public Sprite[] spriteBgItemNotEquip;
    public Sprite[] spriteTitleBag;
    public Sprite[] spiteFrameItemEquip;
    public Sprite[] spriteBgItemEquip;
    public Material _Gray;
    /// <summary>
    /// Stat object of the current hero that SetTextInfo overwrites with computed totals. It is then
    /// read for display and for the _hrstat2 snapshot.
    /// </summary>
    HeroStat _hrstat;
    HeroInfo _InfoHero;
    /// <summary>
    /// Stat object of the current hero, read for base energy (curEnergy) and energy per level
    /// (iEnergy). Together with GameManager.levelHero these give maximum energy.
    /// </summary>
    HeroStat _HrStat;
    public GameObject _effectCraftBG;
    public GameObject _effectCraftBG2;
    public GameObject _craftParticle;
    /// <summary>
    /// One tween per stat row 0–7, stored so OnclickHero can kill running number animations before
    /// showing another hero. Row 8 uses _tween2.
    /// </summary>
    Tween[] _tweenall = new Tween[8];

    public SystemShopInventory _ShopInventory;

    public SetDataHeroes _dataHr;
    public ScrollRect _scroll;
    public Image imageItemEnhance;
    /// <summary>
    /// Values the stat rows last settled on. SetTextDotween animates from these to the new totals,
    /// and FinishText refreshes them.
    /// </summary>
    float[] _hrstat2 = new float[9];
    #region Tutorial
    /// <summary>
    /// Current tutorial text popup made by Tuttext. Each tutorial step destroys the previous one
    /// through DestroyAll.
    /// </summary>
    GameObject _tut;
    /// <summary>
    /// Tutorial overlay shared by all tutorial steps. The highlighted button is reparented under it
    /// at sibling index 1, and the overlay is moved onto that button.
    /// </summary>
    GameObject tu;
    #endregion
    /// <summary>
    /// If the shop's hero is locked (level 0 or less), hero 0 is shown. OnclickHero has to run
    /// before SetStateHero, because its SetTextInfo call fills _hrstat.
    /// </summary>
    void Start() {
        idHr = _ShopInventory.idHr;
        if (GameManager.levelHero[idHr] <= 0) {
            idHr = 0;
        }
        SetClipExp();
        OnclickHero(idHr);
        SetStateHero();
        InstanceItemStart();
        InstanceEnergyStart();
        OnclickBtnBag(0);
        SetHero();
        SettextNumberItem();
        SettextTitleInfo();
    }
    /// <summary>
    /// Only in tutorial stage 2, the shoes tutorial is scheduled by method name after half a
    /// second.
    /// </summary>
    public void EndAnimStart() {
        if ((int)GameManager.Tutorial == 2) {
            Invoke("TutorialShoes", 0.5f);
        }
    }
    /// <summary>
    /// Builds keys such as "UIText/txt_Damage" from Des in row order.
    /// </summary>
    void SettextTitleInfo() {
        for (int i = 0; i < TextMeshTitleInfo.Length; i++) {
            TextMeshTitleInfo[i].text = ScriptLocalization.Get("UIText/txt_" + Des[i]);
        }
    }

    /// <summary>
    /// Heroes 0, 1 and 2 each fire their own MasterAudio custom event at this transform. Any other
    /// id plays nothing.
    /// </summary>
    private void PlayVoiceHero(int Id)
    {
        switch (Id)
        {
            case 0:
                MasterAudio.FireCustomEvent("PlayKnightVoice", transform);
                break;
            case 1:
                MasterAudio.FireCustomEvent("PlayArcherVoice", transform);
                break;

            case 2:
                MasterAudio.FireCustomEvent("PlayTankerVoice", transform);
                break;

            default:
                break;
        }
         
  
    }
    #region item
    /// <summary>
    /// Rebuilds the whole bag and the current hero's equipped slots from DataController.ItemBags.
    /// The clear steps must come first, because countItem has to restart at 0 before slots are
    /// filled.
    /// </summary>
    void InstanceItemStart() {
        DeleteChild();//xóa item
        HideItemEquied();//xóa item đã trang bị của hero đang được chọn
        HideSelectEquip();
        ListAllItem.Clear();//xóa list
        // Records the bag size including equipped items, since ItemBags holds both kinds.
        GameManager.countItemBag = DataController.ItemBags.Count;
        for (int i = 0; i < DataController.ItemBags.Count; i++) {//xếp item vào vị trí chuồng
            // An isUse of -1 means the item is unowned. It is placed into the next free slot and
            // told which controller to call back.
            if (DataController.ItemBags[i].isUse == -1) {
                GameObject items = (GameObject)Instantiate(Item, BG_itemNotEquip[countItem].transform.position, Quaternion.identity);
                Transform tr = items.transform;
                tr.SetParent(BG_itemNotEquip[countItem].transform);
                tr.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                tr.localPosition = Vector3.zero;
                ItemNotEquip _item = items.GetComponent<ItemNotEquip>();
                _item._Inventory = GetComponent<SystemInventoryController>();
                _item.SetInfo(DataController.ItemBags[i]);
                countItem++;
                ListAllItem.Add(items);
            } else {
                // Items worn by the current hero go to the equipped slot for their type. Items
                // worn by other heroes are skipped.
                if (DataController.ItemBags[i].isUse == idHr) {
                    itemEquiped[DataController.ItemBags[i].type].SetActive(true);
                    itemEquiped[DataController.ItemBags[i].type].GetComponent<ItemEquiped>().SetInfo(DataController.ItemBags[i]);
                    Bg_IndexEquiped[DataController.ItemBags[i].type].GetComponent<IndexItem>().indexItem = DataController.ItemBags[i].levelID;
                }
            }
        }
        // Sorting reorders the instanced icons. Example with totalSlotBag 20 and three bag items:
        // slots 0–2 get colour sprites in SapXep, slots 3–19 get the empty sprite below, and any
        // further boxes are hidden.
        SapXep();//Setpos list item sắp xếp các item
        for (int i = 0; i < boxItemNotEquip.Length; i++) {
            if (i < (int)GameManager.totalSlotBag) {
                boxItemNotEquip[i].SetActive(true);
                if (i >= countItem) {
                    Image image = BG_itemNotEquip[i].GetComponent<Image>();
                    image.sprite = spriteBgItemNotEquip[0];
                    image.SetNativeSize();
                    FrameItemNotEquip[i].sprite = spriteFrameItemNotEquip[0];
                    FrameItemNotEquip[i].SetNativeSize();
                }
            } else {
                boxItemNotEquip[i].SetActive(false);
            }
        }
    }
    #endregion
    #region Potion
    /// <summary>
    /// Turns GameManager.totalEnergy into potion stacks of up to 100 and rebuilds
    /// DataController.ListPotion from them.
    /// </summary>
    void InstanceEnergyStart() {
        DeleteChildEnergy();
        DataController.ListPotion.Clear();
        countP = 0;
        int numberHas36 = (int)GameManager.totalEnergy / 100;
        // The extra last pass handles the remainder. For 250 energy, numberHas36 is 2: passes 0
        // and 1 spawn 100 each, and pass 2 spawns 50. For 200 or 0 energy the remainder is 0 and
        // no partial stack is made.
        for (int i = 0; i < numberHas36 + 1; i++) {
            if (i < numberHas36) {
                SpawnEnergy(i, 100, 0);
            } else {
                if ((int)GameManager.totalEnergy - (100 * numberHas36) > 0) {
                    SpawnEnergy(i, (int)GameManager.totalEnergy - (100 * numberHas36), 0);
                }
            }
        }
        SetTextNumberPotion();
    }
    /// <summary>
    /// Puts one potion icon into slot countP and makes its data with id as index. With type 0 the
    /// data is also added to ListPotion. Type 1 is for redrawing entries already in the list.
    /// </summary>
    void SpawnEnergy(int id, int number, int type) {
        GameObject potion = (GameObject)Instantiate(Potion, Bg_potionEnergy[countP].transform.position, Quaternion.identity);
        potion.GetComponent<PotionBag>()._Inventory = GetComponent<SystemInventoryController>();
        Transform tr = potion.transform;
        tr.SetParent(Bg_potionEnergy[countP].transform);
        tr.localScale = Vector3.one;
        tr.localPosition = Vector3.zero;
        PotionController _energy = PotionController.Create(id, 0, number, id);
        if (type == 0)
            DataController.ListPotion.Add(_energy);
        potion.GetComponent<PotionBag>().SetInfoPotion(_energy);
        countP++;
    }
    /// <summary>
    /// Loads the tutorial text prefab from Resources and places it under the shop's pointParent at
    /// anchored position zero. The result goes into _tut, which callers then reparent.
    /// </summary>
    void Tuttext(int idtext, int idImage) {
        _tut = Instantiate(Resources.Load("TutorialSweetDream")) as GameObject;
        _tut.GetComponent<TutorialText>().SettextAndImage(idtext, idImage);
        _tut.transform.SetParent(_ShopInventory.pointParent);
        _tut.transform.localScale = Vector3.one;
        _tut.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
    }
    /// <summary>
    /// First tutorial step. The overlay is placed on bag slot 0, and its default image is hidden.
    /// </summary>
    public void TutorialShoes() {
        tu = Instantiate(Resources.Load("Tutorial")) as GameObject;
        tu.transform.SetParent(_ShopInventory.pointParent);
        tu.transform.localScale = Vector3.one;
        tu.transform.position = BG_itemNotEquip[0].transform.position;
        tu.GetComponent<TutorialController>()._Object = gameObject;
        tu.GetComponent<TutorialController>().Image.gameObject.SetActive(false);

        // Putting the slot under the overlay at sibling index 1 draws it above the overlay's
        // dimming. The added listener advances the tutorial when the item is clicked.
        BG_itemNotEquip[0].transform.SetParent(tu.transform);
        BG_itemNotEquip[0].transform.SetSiblingIndex(1);
        BG_itemNotEquip[0].GetComponentInChildren<Button>().onClick.AddListener(() => {
            tu.GetComponent<TutorialController>().OnclickHandTutorial();
        });
        // The slot's frame is a separate object, so it is moved along with the slot to stay
        // visible.
        FrameItemNotEquip[0].transform.SetParent(BG_itemNotEquip[0].transform);

        Tuttext(7, -1);
        _tut.transform.SetParent(tu.transform);
        _tut.transform.SetSiblingIndex(1);
    }
    /// <summary>
    /// Second step. It returns bag slot 0 to BoxBag and lifts the gem upgrade button into the
    /// overlay instead, with the hand hidden.
    /// </summary>
    public void TutorialUpgrade() {
        if (_tut != null)
            _tut.GetComponent<TutorialText>().DestroyAll();
        BG_itemNotEquip[0].transform.SetParent(BoxBag);
        tu.transform.position = btnUpgrade.position;
        tu.GetComponent<TutorialController>().HideHand();

        btnUpgrade.transform.SetParent(tu.transform);
        btnUpgrade.transform.SetSiblingIndex(1);
        btnUpgrade.GetComponentInChildren<Button>().onClick.AddListener(() => {
            tu.GetComponent<TutorialController>().OnclickHandTutorial();

        });
        Tuttext(22, 0);
        _tut.GetComponent<TutorialText>()._Object = tu;
        // The text popup's HideText and Condition children are moved into the overlay at fixed
        // sibling indexes, so they draw in its layer next to the lifted button.
        _tut.GetComponent<TutorialText>().HideText.transform.SetParent(tu.transform);
        _tut.GetComponent<TutorialText>().HideText.transform.SetSiblingIndex(3);

        _tut.GetComponent<TutorialText>().Condition.transform.SetParent(tu.transform);
        _tut.GetComponent<TutorialText>().Condition.transform.SetSiblingIndex(1);


    }

    /// <summary>
    /// Third step. It does the same for the coin upgrade button after returning the gem button to
    /// BoxBag.
    /// </summary>
    public void TutorialUpgradeCoin() {
        if (_tut != null)
            _tut.GetComponent<TutorialText>().DestroyAll();
        btnUpgrade.transform.SetParent(BoxBag);
        tu.transform.position = btnUpgradeCoin.position;
        btnUpgradeCoin.transform.SetParent(tu.transform);
        btnUpgradeCoin.transform.SetSiblingIndex(1);
        btnUpgradeCoin.GetComponentInChildren<Button>().onClick.AddListener(() => {
            tu.GetComponent<TutorialController>().OnclickHandTutorial();

        });
        Tuttext(8, -1);
        var _text = _tut.GetComponent<TutorialText>();
        _text._Object = tu;
        _text.HideText.transform.SetParent(tu.transform);
        _text.HideText.transform.SetSiblingIndex(3);

        _text.Condition.transform.SetParent(tu.transform);
        _text.Condition.transform.SetSiblingIndex(1);
    }


    /// <summary>
    /// Fourth step. It returns the coin button to pointBtn and moves the hidden hand onto the equip
    /// button. The button itself is lifted later by TutorialEquipLater, once the enhancement
    /// animation ends.
    /// </summary>
    public void TutorialEquip() {
        if (_tut != null)
            _tut.GetComponent<TutorialText>().DestroyAll();
        btnUpgradeCoin.transform.SetParent(pointBtn);
        tu.transform.position = btnEquip.position;
        tu.GetComponent<TutorialController>().HideHand();
    }
    /// <summary>
    /// Called from PrepareEnhance in tutorial stage 3, sub-step 9. It lifts the equip button, shows
    /// the hand and shows text 9.
    /// </summary>
    void TutorialEquipLater() {
        btnEquip.transform.SetParent(tu.transform);
        btnEquip.transform.SetSiblingIndex(1);
        btnEquip.GetComponent<Button>().onClick.AddListener(() => {
            tu.GetComponent<TutorialController>().OnclickHandTutorial();
        });
        tu.GetComponent<TutorialController>().ShowHand();
        Tuttext(9, -1);
        _tut.transform.SetParent(tu.transform);
        _tut.transform.SetSiblingIndex(1);
    }
    /// <summary>
    /// Last step. It returns the equip button, sets the overlay to type 1 and highlights the quit
    /// button.
    /// </summary>
    public void TutorialQuit() {
        if (_tut != null)
            _tut.GetComponent<TutorialText>().DestroyAll();
        btnEquip.transform.SetParent(pointBtn);
        tu.transform.position = btnQuit.position;
        tu.GetComponent<TutorialController>().type = 1;
        tu.GetComponent<TutorialController>().ShowHand();
        
        btnQuit.transform.SetParent(tu.transform);
        btnQuit.transform.SetSiblingIndex(1);
        btnQuit.GetComponent<Button>().onClick.AddListener(() => {
            tu.GetComponent<TutorialController>().OnclickHandTutorial();
        });
        Tuttext(12, -1);
        _tut.transform.SetParent(tu.transform);
        _tut.transform.SetSiblingIndex(1);
    }
    /// <summary>
    /// Shows the stack count against a fixed 20.
    /// </summary>
    void SetTextNumberPotion() {
        textNumberPotion.text = DataController.ListPotion.Count.ToString() + "/20";
    }
    /// <summary>
    /// Only the first child of each potion slot is removed, since SpawnEnergy puts one icon per
    /// slot.
    /// </summary>
    void DeleteChildEnergy() {
        countP = 0;
        for (int i = 0; i < Bg_potionEnergy.Length; i++) {
            if (Bg_potionEnergy[i].transform.childCount > 0) {
                Destroy(Bg_potionEnergy[i].transform.GetChild(0).gameObject);
            }
        }
    }
    /// <summary>
    /// Redraws potion icons from the current ListPotion without changing the list. This is why type
    /// 1 is passed, which skips re-adding.
    /// </summary>
    public void DeleteEnergyWhenEnd() {
        countP = 0;
        DeleteChildEnergy();
        for (int i = 0; i < DataController.ListPotion.Count; i++) {
            SpawnEnergy(i, DataController.ListPotion[i].number, 1);
        }
        SetTextNumberPotion();
    }
    #endregion
    #region Switch Bag
    /// <summary>
    /// Tab switch: the tab at idbtn gets sprite 0 and its bag is shown, and every other tab gets
    /// sprite 1 and is hidden. TitleBag and AllBag must be the same length.
    /// </summary>
    public void OnclickBtnBag(int idbtn) {
        for (int i = 0; i < TitleBag.Length; i++) {
            if (i == idbtn) {
                TitleBag[i].sprite = spriteTitleBag[0];
                AllBag[i].SetActive(true);
            } else {
                TitleBag[i].sprite = spriteTitleBag[1];
                AllBag[i].SetActive(false);
            }
            TitleBag[i].SetNativeSize();
        }
    }
    #endregion
    /// <summary>
    /// Switches the shown hero and refreshes model, equipment, stats, exp and energy for it.
    /// </summary>
    public void OnclickHero(int idHero) {
        // Ignored during a level-up animation, because checkLevel and checkLevelUp keep indexing
        // by idHr until the tween chain ends.
        if (isLevelUp) return;
        idHr = idHero;
        _InfoHero = DataController.GetHeroByID(idHr);
        _HrStat = DataController.GetStatHeroByID(idHr);
        // Stops the eight row tweens so a previous hero's animation cannot overwrite the new text
        // that SetTextInfo(0) sets directly.
        for (int i = 0; i < _tweenall.Length; i++) {
            if (_tweenall[i] != null) {
                _tweenall[i].Kill();
            }
        }
        SetColorNormal();
        SetPosIconHeroStart();
        PlayVoiceHero(idHero);
        SetSelect();
        SetSkeletonHero();
        SetItemFollowHero();
        SetTextInfo(0);
        HideSelectEquip();
        SetStateHero();
        SetClipExp();
        SetEnergy();
    }

    /// <summary>
    /// Moves icons of locked heroes (level 0 or less) to the end of their parent's children, after
    /// the unlocked ones.
    /// </summary>
    void SetPosIconHeroStart()
    {
        for (int i = 0; i < iconPick.Length; i++)
        {
            if (GameManager.levelHero[i] <= 0)
            {
                iconPick[i].transform.SetAsLastSibling();
            }
        }
    }
    #region Sap xep item theo vi tri
    /// <summary>
    /// Sorts bag icons with Sort and moves each to slot i in that order. Slot i then gets the
    /// background and frame sprite for its item's colour, at index colorItem + 1.
    /// </summary>
    public void SapXep() {
        ListAllItem.Sort(new Sort());
        for (int i = 0; i < ListAllItem.Count; i++) {
            ListAllItem[i].transform.SetParent(BG_itemNotEquip[i].transform);
            ListAllItem[i].transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(-6, 6);

            Image image = BG_itemNotEquip[i].GetComponent<Image>();
            image.sprite = spriteBgItemNotEquip[ListAllItem[i].GetComponent<ItemNotEquip>().colorItem + 1];
            image.SetNativeSize();
            FrameItemNotEquip[i].sprite = spriteFrameItemNotEquip[ListAllItem[i].GetComponent<ItemNotEquip>().colorItem + 1];
            FrameItemNotEquip[i].SetNativeSize();
        }
    }
    /// <summary>
    /// Counts only unequipped items against GameManager.totalSlotBag, for example "3/20".
    /// </summary>
    void SettextNumberItem() {
        int _countItem = 0;
        for (int i = 0; i < DataController.ItemBags.Count; i++) {
            if (DataController.ItemBags[i].isUse == -1) {
                _countItem++;
            }
        }
        textMeshNumberItem.text = _countItem.ToString() + "/" + GameManager.totalSlotBag;
    }
    #endregion
    #region Hero
    /// <summary>
    /// Heroes at level 0 get the gray material and a frame that ignores clicks, so they cannot be
    /// picked.
    /// </summary>
    void SetHero() {
        for (int i = 0; i < ImageIconHero.Length; i++) {
            if (GameManager.levelHero[i] == 0) {
                ImageIconHero[i].material = _Gray;
                FrameHero[i].raycastTarget = false;
            }
        }
    }
    /// <summary>
    /// Below the level cap of 35, the bar fill is exp divided by the threshold at index level - 1.
    /// For example, 300 exp at level 2 with maxExpLevelHero[1] = 1000 gives 0.3. At the cap the bar
    /// is empty and the text shows the localized max label.
    /// </summary>
    void SetClipExp() {
        if (GameManager.levelHero[idHr] < 35) {
            ClipExp.fillAmount = GameManager.expHero[idHr] / GameManager.maxExpLevelHero[GameManager.levelHero[idHr] - 1];
        } else {
            ClipExp.fillAmount = 0;
        }
        SetExp();
    }

    void SetExp() {
        if (GameManager.levelHero[idHr] < 35) {
            textExp.text = GameManager.expHero[idHr] + "/" + GameManager.maxExpLevelHero[GameManager.levelHero[idHr] - 1];
        } else {
            textExp.text = ScriptLocalization.Get("UIText/txt_AUI_Max");
        }
    }
    /// <summary>
    /// Rewrites every posList to its list index. This is needed after a removal, since equip and
    /// unequip index ItemBags by posList.
    /// </summary>
    public void SortPostList() {
        for (int i = 0; i < DataController.ItemBags.Count; i++) {
            DataController.ItemBags[i].posList = i;
        }
    }
    #endregion
    #region Skeleton
    /// <summary>
    /// Loads "SkeletonHero/&lt;idHr&gt;" and picks skin "set 1" to "set 3" for quality 0–2. Any
    /// other quality keeps whatever initialSkinName was set before. Initialize(true) rebuilds the
    /// graphic so the new data and skin take effect.
    /// </summary>
    public void SetSkeletonHero() {
        SDA = Resources.Load("SkeletonHero/" + idHr) as Spine.Unity.SkeletonDataAsset;
        skeletonHr.skeletonDataAsset = SDA;
        switch (_InfoHero.quality) {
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
        skeletonHr.Initialize(true);
        skeletonHr.Skeleton.UpdateWorldTransform();
        skeletonHr.UpdateMesh();
        skeletonHr.GetComponent<AnimHeroPicked>().ListenEvent();
    }
    #endregion
    #region Energy
    float _erg;
    /// <summary>
    /// Adds 5 energy up to the hero's maximum, then animates the bar from the old value.
    /// </summary>
    public void EatEnergy() {
        _erg = _InfoHero.energy;
        _InfoHero.energy += 5;
        // The maximum is curEnergy + iEnergy × (level - 1). For example, curEnergy 50, iEnergy 5
        // and level 3 give 60, so 58 + 5 is clamped to 60.
        if (_InfoHero.energy > (_HrStat.curEnergy + _HrStat.iEnergy * (GameManager.levelHero[idHr] - 1))) {
            _InfoHero.energy = _HrStat.curEnergy + _HrStat.iEnergy * (GameManager.levelHero[idHr] - 1);
        }
        // Completing the previous tween first snaps the bar to its earlier target before the new
        // animation begins.
        if (_tween4 != null)
            _tween4.Complete();
        // _erg was set to the energy before the gain, so the tween runs from old to new through
        // runClipEnergy.
        _tween4 = DOTween.To(() => (runClipEnergy), x => runClipEnergy = x, (_InfoHero.energy), 0.3f).SetEase(Ease.Linear);
        textEnergyHero.text = Mathf.RoundToInt(_InfoHero.energy) + "/" + Mathf.RoundToInt((_HrStat.curEnergy + _HrStat.iEnergy * (GameManager.levelHero[idHr] - 1)));

    }
    /// <summary>
    /// Tween target: each write updates the energy bar as a fraction of the current maximum.
    /// </summary>
    public float runClipEnergy {
        get { return _erg; }
        set {
            _erg = value;
            clipEnergyHero.fillAmount = _erg / (_HrStat.curEnergy + _HrStat.iEnergy * (GameManager.levelHero[idHr] - 1));
        }
    }
    /// <summary>
    /// Sets energy text and bar at once, with no animation.
    /// </summary>
    void SetEnergy() {
        textEnergyHero.text = Mathf.RoundToInt(_InfoHero.energy) + "/" + Mathf.RoundToInt((_HrStat.curEnergy + _HrStat.iEnergy * (GameManager.levelHero[idHr] - 1)));
        clipEnergyHero.fillAmount = _InfoHero.energy / (_HrStat.curEnergy + _HrStat.iEnergy * (GameManager.levelHero[idHr] - 1));
    }
    /// <summary>
    /// True only when energy has reached the maximum for the hero's level.
    /// </summary>
    public bool checkEnergy() {
        bool isCheck = true;
        if (_InfoHero.energy < (_HrStat.curEnergy + _HrStat.iEnergy * (GameManager.levelHero[idHr] - 1))) {
            isCheck = false;
        }
        return isCheck;
    }
    #endregion
    #region Xử lý trang bị item đang đc chọn
    /// <summary>
    /// Shows the items the current hero wears. Same rule as the equipped branch of
    /// InstanceItemStart.
    /// </summary>
    void SetItemFollowHero() {
        HideItemEquied();
        for (int i = 0; i < DataController.ItemBags.Count; i++) {
            if (DataController.ItemBags[i].isUse == idHr) {
                itemEquiped[DataController.ItemBags[i].type].SetActive(true);
                itemEquiped[DataController.ItemBags[i].type].GetComponent<ItemEquiped>().SetInfo(DataController.ItemBags[i]);
                Bg_IndexEquiped[DataController.ItemBags[i].type].GetComponent<IndexItem>().indexItem = DataController.ItemBags[i].levelID;
            }
        }
    }
    /// <summary>
    /// Rebuilds only the bag after an equip, unequip or sell. Callers must call DeleteChild first
    /// so countItem starts at 0.
    /// </summary>
    void SetItemNotEquipWhenRemove() {
        ListAllItem.Clear();
        for (int i = 0; i < DataController.ItemBags.Count; i++) {
            if (DataController.ItemBags[i].isUse == -1) {
                GameObject items = (GameObject)Instantiate(Item, BG_itemNotEquip[countItem].transform.position, Quaternion.identity);
                Transform tr = items.transform;
                tr.SetParent(BG_itemNotEquip[countItem].transform);
                tr.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                tr.localPosition = Vector3.zero;
                ItemNotEquip _item = items.GetComponent<ItemNotEquip>();
                _item._Inventory = GetComponent<SystemInventoryController>();
                _item.SetInfo(DataController.ItemBags[i]);
                ListAllItem.Add(items);
                countItem++;
            }
        }
        for (int i = 0; i < boxItemNotEquip.Length; i++) {
            if (i < (int)GameManager.totalSlotBag) {
                boxItemNotEquip[i].SetActive(true);
                if (i >= countItem) {
                    Image image = BG_itemNotEquip[i].GetComponent<Image>();
                    image.sprite = spriteBgItemNotEquip[0];
                    image.SetNativeSize();
                    FrameItemNotEquip[i].sprite = spriteFrameItemNotEquip[0];
                    FrameItemNotEquip[i].SetNativeSize();
                }
            } else {
                boxItemNotEquip[i].SetActive(false);
            }
        }
        // Sorting comes last here. SapXep then reassigns the colour sprites of occupied slots.
        SapXep();
    }
    #endregion
    #region Close Animation
    /// <summary>
    /// hk scrollrect
    /// </summary>
    /// <param name="type"></param>
    public void CloseScroll(int type) {
        // Highlights the equipped slot of the given type and locks vertical scrolling.
        SelectLightItemRecommend(type);
        _scroll.vertical = false;
    }

    /// <summary>
    /// The highlight is parented to the container of the equipped slot for that type and set as
    /// last sibling, so it draws above the slot.
    /// </summary>
    void SelectLightItemRecommend(int type) {
        SelectLight.gameObject.SetActive(true);
        SelectLight.transform.SetParent(Bg_IndexEquiped[type].transform.parent);
        SelectLight.localPosition = new Vector3(0, 4, 0);
        SelectLight.localScale = new Vector3(1, 1, 1);
        SelectLight.transform.SetAsLastSibling();

    }
    /// <summary>
    /// od scrollrect
    /// </summary>
    public void OpenScroll() {
        // The highlight stays on if an item was clicked (isClick). Vertical scrolling is always
        // restored.
        if (!isClick) {
            SelectLight.gameObject.SetActive(false);
        }
        _scroll.vertical = true;
    }
    /// <summary>
    /// Places the selection marker under the current hero's icon as first sibling, so it draws
    /// behind the icon.
    /// </summary>
    void SetSelect() {
        Selected.transform.SetParent(iconPick[idHr].transform);
        Selected.localPosition = new Vector3(-5, 7, 0);
        Selected.localScale = Vector3.one;
        Selected.transform.SetAsFirstSibling();
        // Unlocked heroes stay clickable except the shown one. Locked heroes are left as SetHero
        // set them.
        for (int i = 0; i < FrameHero.Length; i++) {
            if (GameManager.levelHero[i] > 0) {
                if (i == idHr) {
                    FrameHero[i].raycastTarget = false;
                } else {
                    FrameHero[i].raycastTarget = true;
                }
            }
        }
    }
    /// <summary>
    /// Empties every equipped slot and marks each as free with -1.
    /// </summary>
    void HideItemEquied() {
        for (int i = 0; i < itemEquiped.Length; i++) {
            itemEquiped[i].GetComponent<ItemEquiped>().HideMySelf();
            Bg_IndexEquiped[i].GetComponent<IndexItem>().indexItem = -1;
        }
    }
    #endregion
    #region Add Event Button on Item
    /// <summary>
    /// Close trang bị  + xóa item
    /// </summary>
    public void CloseItem(int type) {
        // Moves the item worn in slot `type` back to the bag through its posList and hides the
        // slot. The slot index is not reset here, because the only shown caller equips a new item
        // right after.
        ItemController _items = itemEquiped[type].GetComponent<ItemEquiped>()._Items;
        DataController.ItemBags[_items.posList].isUse = -1;
        itemEquiped[type].GetComponent<ItemEquiped>().HideMySelf();
    }
    /// <summary>
    /// Equips the item on the current hero, rebuilds the bag and animates stats from the previous
    /// snapshot.
    /// </summary>
    public void InstanceItem(ItemController _items) {
        DataController.ItemBags[_items.posList].isUse = idHr;

        Bg_IndexEquiped[_items.type].GetComponent<IndexItem>().indexItem = _items.levelID;

        itemEquiped[_items.type].SetActive(true);
        itemEquiped[_items.type].GetComponent<ItemEquiped>().SetInfo(_items);
        // The equipped item now has isUse set to idHr, so the bag rebuild skips it.
        DeleteChild();
        SetItemNotEquipWhenRemove();
        HideSelectEquip();
        SetTextInfo(1);
        SettextNumberItem();
    }
    /// <summary>
    /// lấy item mới từ item đã trang bị
    /// </summary>
    /// <param name="_itemOld"></param>
    public void InstanceItemClose(ItemController _itemOld) {
        // Returns the item to the bag, frees its type slot and refreshes bag, selection and stat
        // animation.
        DataController.ItemBags[_itemOld.posList].isUse = -1;
        Bg_IndexEquiped[_itemOld.type].GetComponent<IndexItem>().indexItem = -1;
        DeleteChild();
        SetItemNotEquipWhenRemove();
        HideSelectEquip();
        SetTextInfo(1);
        SettextNumberItem();
    }
    /// <summary>
    /// Resets the slot counter and removes the first child of every bag slot, where the item icon
    /// sits.
    /// </summary>
    void DeleteChild() {
        countItem = 0;
        for (int i = 0; i < BG_itemNotEquip.Length; i++) {
            if (BG_itemNotEquip[i].transform.childCount > 0) {
                Destroy(BG_itemNotEquip[i].transform.GetChild(0).gameObject);
            }
        }
    }
    #endregion
    #region bang panel thong tin va hien thi select
    /// <summary>
    /// The item and icon last selected. Equip, sell, upgrade and unequip all act on these.
    /// </summary>
    ItemController _ItemPick;
    GameObject _IconItemPick;
    /// <summary>
    /// Called by an item icon before any action on it. It also highlights the equipped slot of the
    /// same type.
    /// </summary>
    public void SetInfoItem(ItemController _item, GameObject IconItem) {
        _ItemPick = _item;
        _IconItemPick = IconItem;
        SelectLightItemRecommend(_item.type);
    }
    /// <summary>
    /// Sets hs from colour: 0 gives 10, 1 gives 20, 2 gives 35. Any other colour keeps the previous
    /// value. It also copies the prices DetailItem shows, so costs match what the player sees.
    /// </summary>
    void SetLvMax() {
        switch (_ItemPick.colour) {
            case 0:
                hs = 10;
                break;
            case 1:
                hs = 20;
                break;
            case 2:
                hs = 35;
                break;
        }
        priceUpgradeCoin = DetailItem.priceUpgradeCoin;
        priceUpgradeGem = DetailItem.priceUpgradeGem;
    }


    /// <summary>
    /// Keeps the recommendation highlight visible through OpenScroll.
    /// </summary>
    public void Setclick() {
        isClick = true;
    }
    public void OnclickEquip() {
        // Items of type 2 are not equipped here. Others need a hero level at least equal to the
        // item's requied value, otherwise notice 4 is shown.
        if (_ItemPick.type != 2) {
            if (GameManager.levelHero[idHr] >= _ItemPick.requied) {
                WhenEquipItem();
            } else {
                _ShopInventory.ShowNotifice(4, 0);
            }
        }
    }
    void WhenEquipItem() {
        // With an empty slot (-1) the item is equipped directly. Otherwise the worn item of that
        // type first goes back to the bag.
        if (Bg_IndexEquiped[_ItemPick.type].GetComponent<IndexItem>().indexItem == -1) {
            InstanceItem(_ItemPick);
        } else {
            CloseItem(_ItemPick.type);
            InstanceItem(_ItemPick);
        }
        SelectLight.gameObject.SetActive(false);
        // The bag was rebuilt with new objects, so the old icon of the equipped item is removed.
        Destroy(_IconItemPick);
    }
    /// <summary>
    /// btn ban
    /// </summary>
    public void OnclickSell() {
        // Opens confirmation notice 12 with this object. OnclickOk runs if the player confirms.
        _ShopInventory.ShowNotifice(12, 1, gameObject);
    }
    /// <summary>
    /// confirm sell
    /// </summary>
    public void OnclickOk() {
        // Confirmed sale: adds DetailItem.priceSell coins and removes the picked item from
        // ItemBags.
        MasterAudio.PlaySound("GamePlaySFX", 1f, null, 0f, "GetCoin");
        GameManager.totalCoin += DetailItem.priceSell;
        DataController.ItemBags.Remove(_ItemPick);
        Destroy(_IconItemPick);
        // Removing an item shifts later entries, so posList is renumbered before the bag is
        // rebuilt.
        SortPostList();
        DeleteChild();
        SetItemNotEquipWhenRemove();
        HideSelectEquip();
        SettextNumberItem();
    }
    public void OnclickRightArrow() {
        // The hero list's normalized position 0–1 is read as page 0–2, so each arrow moves one
        // page, which is half the scroll range. For example, 0.5 becomes page 1, right gives 2,
        // and Size writes back 1.0.
        count = scrollHr.horizontalNormalizedPosition * 2;
        if (count < 2.1f && count > -0.1f) {
            a = count + 1;
            if (_tween != null)
                _tween.Complete();
            // Completing the previous tween first makes fast repeated clicks start from the end of
            // the last move.
            _tween = DOTween.To(() => (Size), x => Size = x, a, 0.1f).SetEase(Ease.Linear);
        }
    }
    /// <summary>
    /// Same as the right arrow, one page back.
    /// </summary>
    public void OnclickLeftArrow() {
        count = scrollHr.horizontalNormalizedPosition * 2;
        if (count < 2.1f && count > -0.1f) {
            a = count - 1;
            if (_tween != null)
                _tween.Complete();
            _tween = DOTween.To(() => (Size), x => Size = x, a, 0.1f).SetEase(Ease.Linear);
        }
    }
    /// <summary>
    /// Resets the enhancement image glow to 1. The upgrade panel opens only below the item's
    /// maximum level, otherwise notice 5 is shown.
    /// </summary>
    public void OnclickBtnUpgrade() {
        imageItemEnhance.material.SetFloat("_Glow", 1f);
        if (_ItemPick.levelItem < DetailItem.lvMax) {
            bgUpgrade.SetActive(true);
        } else {
            _ShopInventory.ShowNotifice(5, 0);
        }
    }
    /// <summary>
    /// Exposes the "_Glow" shader float of the enhancement image so DOTween can animate it.
    /// </summary>
    float GlowValue {
        set {
            imageItemEnhance.material.SetFloat("_Glow", value);
        }
        get {
            return imageItemEnhance.material.GetFloat("_Glow");
        }
    }
    /// <summary>
    /// Enhancement animation, about 1.4 seconds, run inside UpgradeItem before the result is
    /// applied.
    /// </summary>
    IEnumerator PrepareEnhance() {
        _effectCraftBG.SetActive(true);

        GameObject obj;

        Tween tw = null;

        // The particle burst is attached to the enhancement image at ten times scale and destroyed
        // after 2 seconds.
        obj = Instantiate(_craftParticle) as GameObject;
        obj.transform.parent = imageItemEnhance.transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = new Vector3(10, 10, 10);
        Destroy(obj, 2f);


        // Glow rises from its current value to 5 over one second, then is set back to 1.
        DOTween.To(() => GlowValue, x => GlowValue = x, 5f, 1).OnComplete(() =>
        {
            imageItemEnhance.material.SetFloat("_Glow", 1.0f);
        });

        // A light 3.5-second shake is cut short after one second, finished at once, and replaced
        // by a short strong shake.
        tw = transform.DOShakePosition(3.5f, 5, 20);
        yield return new WaitForSeconds(1f);
        if (tw != null && tw.IsPlaying())
        {
            tw.Complete();
        }
        tw = transform.DOShakePosition(0.6f, 40, 20);
        yield return new WaitForSeconds(0.1f);

        _effectCraftBG2.SetActive(true);

        // The second background fades in while the shake plays. UpgradeItem fades it out after the
        // result.
        _effectCraftBG2.GetComponent<Image>().DOFade(1f, 0.2f);
        yield return new WaitForSeconds(0.3f);

        // In tutorial stage 3, sub-step 9, the equip tutorial continues once the animation ends.
        if ((int)GameManager.Tutorial == 3 && (int)GameManager.TutorialNoSave == 9) {
            TutorialEquipLater();

        }
    }
    /// <summary>
    /// btn nâng cấp
    /// </summary>
    /// <param name="_typeUp">0-coin/1-gem.</param>
    public void OnclickUpgrade(int _typeUp) {
        // Blocks a new attempt while one is running, since the coroutine waits through the
        // animation before charging.
        if (_isUpgrading) return;
        StartCoroutine(UpgradeItem(_typeUp));
    }
    /// <summary>
    /// Roll from 0 to 99. An attempt succeeds when the roll is below the chance shown in
    /// DetailItem.
    /// </summary>
    int rdPercentSucess;
    /// <summary>
    /// True from the start to the end of UpgradeItem.
    /// </summary>
    bool _isUpgrading;
    ///HS UPgrade**************/
    /// 10%- US - ES - Item Magic
    /// 
    /// 20%- ES - Item Rare
    /// 
    /// 35%- Sử thi - Item Hero
    /// 
    /// /**************/
    IEnumerator UpgradeItem(int _typeUp) {
        // Checks level cap, materials and currency, plays the animation, then charges and rolls.
        // Coin failures add 1 to numberFailed and gem failures add 2.
        _isUpgrading = true;

        // Refreshes hs and both prices from the picked item before checking anything.
        SetLvMax();
        if (_ItemPick.levelItem < DetailItem.lvMax) {
            // Rolled before the checks. It is only used once the attempt is paid.
            rdPercentSucess = Random.Range(0, 100);
            if (_typeUp == 0) {
                // Material stock is indexed by idMaterialItem[colour][type]. The amount needed
                // comes from conditionMaterial[colour][current item level]. Notice 16 means not
                // enough material, and notice 6 means not enough currency.
                if (GameManager.MaterialUpgrade[GameManager.idMaterialItem[_ItemPick.colour][_ItemPick.type]] >= GameManager.conditionMaterial[_ItemPick.colour][_ItemPick.levelItem]) {
                    if (GameManager.totalCoin >= priceUpgradeCoin) {
                        yield return PrepareEnhance();
                        // Material and coins are taken after the animation and on both success and
                        // failure.
                        GameManager.MaterialUpgrade[GameManager.idMaterialItem[_ItemPick.colour][_ItemPick.type]] -= GameManager.conditionMaterial[_ItemPick.colour][_ItemPick.levelItem];
                        GameManager.totalCoin -= priceUpgradeCoin;
                        // With percentCoin at 60, rolls 0–59 succeed. That is 60 of the 100
                        // possible values.
                        if (rdPercentSucess < DetailItem.percentCoin) {
                            _ItemPick.numberFailed = 0;
                            MasterAudio.PlaySound("UISFX", 1f, null, 0f, "enhanceSuccess");
                            AfterUpgradeSuccess();
                        } else {
                            MasterAudio.PlaySound("UISFX", 1f, null, 0f, "enhanceFailed");
                            // The failure counter is raised and DetailItem recomputes its prices.
                            // Notice 17 reports the failure.
                            _ItemPick.numberFailed++;
                            DetailItem.SetPriceUpgradeAndSell();
                            _ShopInventory.ShowNotifice(17, 0);
                        }
                    } else {
                        _ShopInventory.ShowNotifice(6, 0);
                    }
                } else {
                    _ShopInventory.ShowNotifice(16, 0);
                }
            } else {
                // Gem path: same checks and result handling, paid with totalGem and
                // priceUpgradeGem.
                if (GameManager.MaterialUpgrade[GameManager.idMaterialItem[_ItemPick.colour][_ItemPick.type]] >= GameManager.conditionMaterial[_ItemPick.colour][_ItemPick.levelItem]) {
                    if (GameManager.totalGem >= priceUpgradeGem) {
                        yield return PrepareEnhance();
                        GameManager.MaterialUpgrade[GameManager.idMaterialItem[_ItemPick.colour][_ItemPick.type]] -= GameManager.conditionMaterial[_ItemPick.colour][_ItemPick.levelItem];
                        GameManager.totalGem -= priceUpgradeGem;
                        if (rdPercentSucess < DetailItem.percentGem) {
                            _ItemPick.numberFailed = 0;
                            MasterAudio.PlaySound("UISFX", 1f, null, 0f, "enhanceSuccess");
                            AfterUpgradeSuccess();
                        } else {
                            MasterAudio.PlaySound("UISFX", 1f, null, 0f, "enhanceFailed");
                            _ItemPick.numberFailed += 2;
                            DetailItem.SetPriceUpgradeAndSell();
                            _ShopInventory.ShowNotifice(17, 0);
                        }
                    } else {
                        _ShopInventory.ShowNotifice(6, 0);
                    }
                } else {
                    _ShopInventory.ShowNotifice(16, 0);
                }
            }
        } else {
            _ShopInventory.ShowNotifice(5, 0);
        }
        // Every path ends here: the flash background fades out and is hidden, the first effect is
        // hidden and another attempt is allowed.
        _effectCraftBG2.GetComponent<Image>().DOFade(0, 0.3f).OnComplete(() => {
            _effectCraftBG2.SetActive(false);
        });
        _effectCraftBG.SetActive(false);
        _isUpgrading = false;
    }

    /// <summary>
    /// Forwards a notice id and type to the shop.
    /// </summary>
    public void ShowNoti(int type, int typeNoti = 0) {
        _ShopInventory.ShowNotifice(type, typeNoti);
    }
    /// <summary>
    /// Raises the item level by one and adds hs percent of the item template's base stats to each
    /// stat.
    /// </summary>
    void AfterUpgradeSuccess() {
        // The base values come from the item template with the same type, levelID, colour and
        // heroID, not from the upgraded item. So each level adds the same amount.
        ItemController _items = DataController.GetInfoItemBytype(_ItemPick.type, _ItemPick.levelID, _ItemPick.colour, _ItemPick.heroID);
        _ItemPick.levelItem++;
        // For example, a template ATK of 200 with hs 20 adds 200 × 20 / 100 = 40 ATK per
        // successful level.
        _ItemPick.ATK += _items.ATK * (hs) / 100;
        _ItemPick.HP += _items.HP * (hs) / 100;
        _ItemPick.Armor += _items.Armor * (hs) / 100;
        _ItemPick.AtkSpeed += _items.AtkSpeed * (hs) / 100;
        _ItemPick.Speed += _items.Speed * (hs) / 100;
        _ItemPick.AntiMagic += _items.AntiMagic * (hs) / 100;
        _ItemPick.Crit += _items.Crit * (hs) / 100;
        // Type 4 items also gain 1 CritDamage per level.
        if (_ItemPick.type == 4) {
            _ItemPick.CritDamage += 1;
        }
        // The picked icon is either an equipped slot or a bag item. Whichever component it has is
        // refreshed.
        if (_IconItemPick.GetComponent<ItemEquiped>() != null) {
            _IconItemPick.GetComponent<ItemEquiped>().SetInfoAgain();
        } else {
            _IconItemPick.GetComponent<ItemNotEquip>().SetInfoAgain();
        }
        DetailItem.SetInfomationItem(_ItemPick, typeClick);
        checkMisionLevelItem(_ItemPick.levelItem);
        SetTextInfo(1);
    }
    public void OnclickUnEquip() {
        // Unequip only when the bag has a free slot, measured as the count of unequipped items
        // against totalSlotBag. Otherwise notice 14 is shown.
        if (checkCountItem() < (int)GameManager.totalSlotBag) {
            itemEquiped[_ItemPick.type].GetComponent<ItemEquiped>().HideMySelf();
            InstanceItemClose(_ItemPick);
        } else {
            ShowNoti(14, 0);
        }
    }
    /// <summary>
    /// Number of items with isUse -1, which are the ones in the bag.
    /// </summary>
    public int checkCountItem() {
        int _countItem = 0;
        for (int i = 0; i < DataController.ItemBags.Count; i++) {
            if (DataController.ItemBags[i].isUse == -1) {
                _countItem++;
            }
        }
        return _countItem;
    }
    /// <summary>
    /// Fires mission event 1006. Mission 59 keeps the highest item level reached.
    /// </summary>
    public void checkMisionLevelItem(int _lvl) {
        EventManager.TriggerEvent("MissionSystem", 1006, 1);
        MissionMain _mission = DataController.GetMissionMainByID(59);
        if (_mission.progress < _lvl)
            _mission.progress = _lvl;
    }
    #endregion
    #region exp lv up
    /// <summary>
    /// Spends 10 stones for exp. Ignored at level 35 or during a level-up animation, and shows
    /// notice 9 when stones run short.
    /// </summary>
    public void OnclickUpgradeLevelHero() {
        if (GameManager.levelHero[idHr] < 35 && !isLevelUp) {
            if (GameManager.totalStone >= 10) {
                MasterAudio.PlaySound("UISFX", 1f, null, 0f, "LevelUpExp");
                GameManager.totalStone -= 10;
                _expHero = GameManager.expHero[idHr];
                _exp = _expHero;
                // The gain is 100 plus a fiftieth of the current level's threshold. For example, a
                // threshold of 1000 gives 120.
                _expTrust = 100 + (int)(GameManager.maxExpLevelHero[GameManager.levelHero[idHr] - 1] / 50);
                _expThua = _expTrust;
                GameManager.expHero[idHr] += _expTrust;
                // pointLevel is recorded before any level-up so checkLevel can tell if the stats
                // need re-animating.
                curLevel = _InfoHero.pointLevel;
                // _expHero and _exp start at the old exp, and _expThua holds the gain. checkLevel
                // animates from there.
                checkLevel();
                EventManager.TriggerEvent("MissionSystem", 60, 1);
                EventManager.TriggerEvent("MissionSystem", 1005, 1);
            } else {
                _ShopInventory.ShowNotifice(9, 0);
            }
        }
    }
    /// <summary>
    /// Runs when the bar-filling tween ends: the bar restarts at zero, the level goes up and energy
    /// is refilled to the new maximum. checkLevel then handles the leftover exp.
    /// </summary>
    void checkLevelUp() {
        _expHero = 0;
        _exp = 0;
        ClipExp.fillAmount = 0;
        GameManager.levelHero[idHr]++;
        _InfoHero.pointLevel++;
        _InfoHero.energy = _HrStat.curEnergy + _HrStat.iEnergy * (GameManager.levelHero[idHr] - 1);
        skeletonHr.GetComponent<AnimHeroPicked>().SetAnimWin();
        InstanceEffLevelUp();
        SetEnergy();
        checkLevel();
    }
    void InstanceEffLevelUp() {
        GameObject ef = Instantiate(EffLevelUp) as GameObject;
        ef.transform.SetParent(skeletonHr.transform);
        ef.transform.localPosition = Vector3.zero;
        ef.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        Destroy(ef, 0.8f);
    }
    /// <summary>
    /// _expThua is exp still to add to the bar, _exp is the value shown on the bar, _expHero is the
    /// bar's tween target, _expTrust is the gain from one purchase, and isLevelUp blocks hero
    /// switching and further purchases.
    /// </summary>
    float _expThua;
    float _exp;
    float _expHero;
    int _expTrust;
    bool isLevelUp;

    /// <summary>
    /// Tween target: each write updates the exp bar against the current level's threshold.
    /// </summary>
    public float runClipExp {
        get { return _exp; }
        set {
            _exp = value;
            ClipExp.fillAmount = _exp / GameManager.maxExpLevelHero[GameManager.levelHero[idHr] - 1];
        }
    }
    /// <summary>
    /// Handles exp after a gain and repeats after each level-up, so one gain can cross several
    /// levels.
    /// </summary>
    void checkLevel() {
        // Example: exp 900 plus a gain of 120 gives 1020, which reaches a threshold of 1000. The
        // bar fills to 1000, stored exp becomes 20 and the carry-over is 20. After the tween,
        // checkLevelUp raises the level and this method animates the bar from 0 to 20.
        if (GameManager.expHero[idHr] >= GameManager.maxExpLevelHero[GameManager.levelHero[idHr] - 1]) {
            isLevelUp = true;
            _expHero = GameManager.maxExpLevelHero[GameManager.levelHero[idHr] - 1];
            _expThua = GameManager.expHero[idHr] - (int)GameManager.maxExpLevelHero[GameManager.levelHero[idHr] - 1];
            DOTween.To(() => (runClipExp), x => runClipExp = x, (_expHero), 0.3f).SetEase(Ease.Linear).OnComplete(() => {
                checkLevelUp();
            });
            // The threshold is subtracted now, while the level has not yet gone up. checkLevelUp
            // increments the level only after the tween.
            GameManager.expHero[idHr] -= (int)GameManager.maxExpLevelHero[GameManager.levelHero[idHr] - 1];
            // At the cap of 35, leftover exp is dropped.
            if (GameManager.levelHero[idHr] == 35) {
                GameManager.expHero[idHr] = 0;
            }
        } else {
            isLevelUp = false;
            // No level-up: the bar goes from its current value to that value plus the pending
            // gain. For example, 100 exp with a gain of 120 animates to 220.
            _expHero += _expThua;
            if (_tween3 != null)
                _tween3.Complete();
            _tween3 = DOTween.To(() => (runClipExp), x => runClipExp = x, (_expHero), 0.3f).SetEase(Ease.Linear);
            // Stats are re-animated only if the hero's point level changed since the purchase.
            if (curLevel != _InfoHero.pointLevel) {
                SetTextInfo(1);
            }
            SetExp();
        }
    }
    #endregion
    #region Hide Info
    /// <summary>
    /// Closes the detail panel through DetailItem and hides the upgrade panel.
    /// </summary>
    public void OnclickHide() {
        DetailItem.OnclickClose();
        bgUpgrade.SetActive(false);
    }
    /// <summary>
    /// Clears all item selection UI and the isClick flag.
    /// </summary>
    public void HideSelectEquip() {
        DetailItem.gameObject.SetActive(false);
        bgUpgrade.SetActive(false);
        SelectItemEquiped.gameObject.SetActive(false);
        SelectLight.gameObject.SetActive(false);
        isClick = false;
    }
    /// <summary>
    /// select item not equip
    /// </summary>
    /// <param name="parent"></param>
    public void SetSelectItemNotEquip(Transform parent) {
        // Mode 0 tells DetailItem the picked item is in the bag.
        DetailItem.gameObject.SetActive(true);
        SelectItemEquiped.gameObject.SetActive(false);
        typeClick = 0;
        DetailItem.SetInfomationItem(_ItemPick, typeClick);
    }

    /// <summary>
    /// select item Equiped
    /// </summary>
    /// <param name="parent"></param>
    public void SetSelectItemEquiped(Transform parent) {
        // Mode 1 tells DetailItem the picked item is equipped. The equipped selection marker is
        // placed under the given slot, behind its icon.
        DetailItem.gameObject.SetActive(true);
        SelectItemEquiped.gameObject.SetActive(true);
        SelectItemNotEquip.gameObject.SetActive(false);
        SelectItemEquiped.SetParent(parent);
        SelectItemEquiped.localPosition = Vector3.zero;
        SelectItemEquiped.localScale = Vector3.one;
        SelectItemEquiped.transform.SetAsFirstSibling();
        typeClick = 1;
        DetailItem.SetInfomationItem(_ItemPick, typeClick);
    }
    #endregion

    /// <summary>
    /// Hero pointLevel when the last exp purchase began.
    /// </summary>
    int curLevel;
    /// <summary>
    /// Last detail mode: 0 for a bag item, 1 for an equipped one. It is reused when the detail
    /// panel is refreshed after an upgrade.
    /// </summary>
    int typeClick;
    #region Set text stat
    ItemController itemAll;
    /// <summary>
    /// Recomputes the hero's totals with _dataHr and writes them into the hero's stat object. Type
    /// 0 sets the numbers directly, and any other type animates them from the _hrstat2 snapshot.
    /// </summary>
    void SetTextInfo(int type) {
        _dataHr.SetDataInfo(idHr);
        _hrstat = DataController.GetStatHeroByID(idHr);
        _hrstat.hp = _dataHr.sumHp;
        _hrstat.attack = _dataHr.sumAtk;
        _hrstat.armor = _dataHr.sumArmor;
        _hrstat.speed = _dataHr.sumSpeed;
        _hrstat.atkSpeed = _dataHr.sumAtkSpeed;
        _hrstat.crit = _dataHr.sumCrit;
        _hrstat.antiMagic = _dataHr.sumAntiMagic;
        _hrstat.dodge = _dataHr.sumDodge;
        _hrstat.timecd = _dataHr.sumTimeCd;
        TextLevelHero.text = ScriptLocalization.Get("UIText/txt_AUI_Level") + GameManager.levelHero[idHr];
        if (type == 0) {
            SetAlltext();
        } else {
            SetTextDotween(TexhMeshInfoPlayer[0], _hrstat2[0], _hrstat.attack, 0);
            SetTextDotween(TexhMeshInfoPlayer[1], _hrstat2[1], _hrstat.hp, 1);
            SetTextDotween(TexhMeshInfoPlayer[2], _hrstat2[2], _hrstat.speed, 2);
            SetTextDotween(TexhMeshInfoPlayer[3], _hrstat2[3], _hrstat.crit, 3);
            SetTextDotween(TexhMeshInfoPlayer[4], _hrstat2[4], _hrstat.armor, 4);
            SetTextDotween(TexhMeshInfoPlayer[5], _hrstat2[5], _hrstat.antiMagic, 5);
            SetTextDotween(TexhMeshInfoPlayer[6], _hrstat2[6], _hrstat.atkSpeed, 6);
            SetTextDotween(TexhMeshInfoPlayer[7], _hrstat2[7], _hrstat.dodge, 7);
            // Cooldown is row 8 and is shown with a percent sign. Its tween's completion
            // re-snapshots all rows through FinishText.
            SetTextDotween(TexhMeshInfoPlayer[8], _hrstat2[8], _hrstat.timecd, 8, " %");
        }
    }
    /// <summary>
    /// Writes all nine totals with no animation, in the same order as Des.
    /// </summary>
    void SetAlltext() {
        TexhMeshInfoPlayer[0].text = _hrstat.attack.ToString();
        TexhMeshInfoPlayer[1].text = _hrstat.hp.ToString();
        TexhMeshInfoPlayer[2].text = _hrstat.speed.ToString();
        TexhMeshInfoPlayer[3].text = _hrstat.crit.ToString();
        TexhMeshInfoPlayer[4].text = _hrstat.armor.ToString();
        TexhMeshInfoPlayer[5].text = _hrstat.antiMagic.ToString();
        TexhMeshInfoPlayer[6].text = _hrstat.atkSpeed.ToString();
        TexhMeshInfoPlayer[7].text = _hrstat.dodge.ToString();
        TexhMeshInfoPlayer[8].text = _hrstat.timecd.ToString() + " %";
    }
    /// <summary>
    /// Animates one stat row from start to end over one second, green if rising and red if falling.
    /// Rows 0–7 go into _tweenall, and row 8 goes into _tween2 with FinishText on completion.
    /// </summary>
    void SetTextDotween(Text text, float start, float end, int complete, string extention = "") {
        int numbersau = 0;
        // Changes smaller than 1 show two decimals. For example, 1.25 to 1.5 shows decimals, while
        // 100 to 120 shows whole numbers.
        if (Mathf.Abs(start - end) < 1) {
            numbersau = 2;
        }
        if (start < end) {
            text.color = new Color(0, 1f, 0, 1);
        } else if (start > end) {
            text.color = new Color(1, 0, 0, 1);
        }
        if (complete < 8) {
            MasterAudio.PlaySound("UISFX", 1f, null, 0f, "NumRoll2");
            _tweenall[complete] = DOTween.To(value => text.text = (System.Math.Round(value, numbersau) + extention), start, end, 1).SetEase(Ease.Linear);
        } else {
            MasterAudio.PlaySound("UISFX", 1f, null, 0f, "NumRoll2");
            if (_tween2 != null)
                _tween2.Kill();
            _tween2 = DOTween.To(value => text.text = (System.Math.Round(value, numbersau) + extention), start, end, 1).SetEase(Ease.Linear).OnComplete(() => {
                FinishText();
            });
        }
    }

    /// <summary>
    /// _tween drives hero scrolling, _tween2 the cooldown row, _tween3 the exp bar and _tween4 the
    /// energy bar. Each is completed or killed before it is reassigned.
    /// </summary>
    Tween _tween;
    Tween _tween2;
    Tween _tween3;
    Tween _tween4;
    /// <summary>
    /// Saves the current totals as start values for the next stat animation.
    /// </summary>
    void SetStateHero() {
        _hrstat2[0] = _hrstat.attack;
        _hrstat2[1] = _hrstat.hp;
        _hrstat2[2] = _hrstat.speed;
        _hrstat2[3] = _hrstat.crit;
        _hrstat2[4] = _hrstat.armor;
        _hrstat2[5] = _hrstat.antiMagic;
        _hrstat2[6] = _hrstat.atkSpeed;
        _hrstat2[7] = _hrstat.dodge;
        _hrstat2[8] = _hrstat.timecd;
    }
    /// <summary>
    /// Runs when the cooldown row finishes, after all rows have the same one-second duration. It
    /// saves the new totals and resets every row's colour.
    /// </summary>
    void FinishText() {
        SetStateHero();
        SetColorNormal();
    }
    /// <summary>
    /// Resting colour of the stat rows, between animations.
    /// </summary>
    void SetColorNormal() {
        for (int i = 0; i < TexhMeshInfoPlayer.Length; i++) {
            TexhMeshInfoPlayer[i].color = new Color(181f / 255, 1, 221f / 255, 1);
        }
    }

    /// <summary>
    /// Orders bag items by colour descending, then type ascending, then levelID descending, then
    /// ItemID ascending.
    /// </summary>
    private class Sort : IComparer<GameObject> {
        public int Compare(GameObject a, GameObject b) {
            ItemNotEquip item1 = a.GetComponent<ItemNotEquip>();
            ItemNotEquip item2 = b.GetComponent<ItemNotEquip>();
            int _con1 = item1.colorItem;
            int _con2 = item2.colorItem;

            // Within equal colours, the inner CompareTo calls return 0. The chained CompareTo(0)
            // then passes on the sign of the first comparison that differs.
            if (_con1 == _con2) {
                int _type1 = item1.typeOfItem;
                int _type2 = item2.typeOfItem;
                if (_type1 == _type2) {
                    int level1 = item1.levelID;
                    int level2 = item2.levelID;
                    if (level1 == level2) {
                        int itemId1 = item1.ItemID;
                        int itemId2 = item2.ItemID;
                        return itemId1.CompareTo(itemId2)
                            .CompareTo(level2.CompareTo(level1)
                            .CompareTo(_type1.CompareTo(_type2)
                            .CompareTo(_con2.CompareTo(_con1))));
                    } else {
                        // Same type: level2 against level1 puts the higher levelID first.
                        return level2.CompareTo(level1)
                            .CompareTo(_type1.CompareTo(_type2)
                            .CompareTo(_con2.CompareTo(_con1)));
                    }
                } else {
                    // Different types: the lower type comes first.
                    return
                        _type1.CompareTo(_type2)
                        .CompareTo(_con2.CompareTo(_con1));
                }
            } else {
                // A higher colour comes first. For example, colour 2 sorts before colour 1.
                return _con2.CompareTo(_con1);
            }
        }
    }

    /// <summary>
    /// Setting it scrolls the hero list to count / 2, so values 0–2 map to positions 0–1.
    /// </summary>
    public float Size {
        get { return count; }
        set {
            count = value;
            scrollHr.horizontalNormalizedPosition = count / 2;
        }
    }
    #endregion
    /// <summary>
    /// Horizontal hero list that the arrow buttons move through Size.
    /// </summary>
    public ScrollRect scrollHr;
}
