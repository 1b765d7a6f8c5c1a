/*
 * Drives an item-enhancement screen: it lists the bag items that can be enhanced, shows the stats,
 * cost and success chance of the one the player picks, and runs the upgrade attempt. OnEnable
 * rebuilds the sorted icon list. Each icon can call SetInfomationItem, which stores the picked
 * item and its base template and then fills every panel through SetInfo. OnclickUpgrade rolls a
 * random number, checks materials and starts the EnhanceItem coroutine. That coroutine charges
 * coins or gems, plays the PrepareEnhance effects, and on success raises the item's level and
 * stats before refreshing the view. Prices, rates and materials come from shared GameManager and
 * DataController tables.
 */
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class EnhanceController : MonoBehaviour
{
    /// <summary>
    /// Parent for the enhanceable item icons that InstanceItemStart creates and SapXep orders.
    /// </summary>
    public Transform content;

    public Text textSpecial;
    public Text textSubStat;
    public Text textSubStat2;
    public Text textCs1;
    public Text textCs2;
    public Text textDes;
    public Text nameItem;
    public Text nameItemEnhance;
    public Text textlevel;
    public Text[] textCsSet;
    public Text textPriceUpgradeCoin;
    public Text textPriceUpgradeGem;
    public Text textpercentUpCoin;
    public Text textpercentUpGem;
    public Text textMaterial;
    public Text textLevelEnhance;
    public Text TextNotiUpgrade;
    public Image CS1;
    public Image CS2;
    public Image CSSub;
    public Image CSSub2;
    public Image imageItem;
    public Image imageItemEnhance;
    public Image ImageBgItem;
    public Image ImageFrameItem;
    public Image[] CsSet;
    public Image ImageMaterial;

    public GameObject StSet;
    public GameObject NormalAttribute;
    public GameObject ItemEnhance;
    public GameObject BgUpgrade;
    public GameObject BgInfo;
    public GameObject[] typeMaterial;
    private GameObject _IconItemPick;
    public GameObject bgMaterial;

    public Sprite[] SpriteIconCs;
    public Sprite[] SpriteFrame;
    public Sprite[] SpriteBg;
    public Sprite[] spriteMaterial;

    /// <summary>
    /// Stat names used to build localization keys of the form "UIText/txt_" plus name; other tables
    /// here index into this array.
    /// </summary>
    private string[] DesSpecial = { "Damage", "HP", "Armor", "CritRate", "Speed", "ResistMagic", "Pene", "Evasion", "DamageSkill", "Exp", "Gold", "CDSkill", "CritDamage", "EffectResist", "BackStab", "AttackSpeed" };
    private ItemController _itemBase;
    /// <summary>
    /// Maps a set-bonus stat id from GameManager.idCsSet to a DesSpecial index; for example id 6
    /// maps to 15, giving the "AttackSpeed" key.
    /// </summary>
    private int[] IndexCSSet = { 0, 1, 4, 3, 2, 5, 15, 7 };
    /// <summary>
    /// Maps a sub stat id to its SpriteIconCs index; for example sub id 3, attack speed, uses icon
    /// 6, the same icon SetSpriteCS1/2 use for attack speed.
    /// </summary>
    private int[] idIconSub = { 0, 1, 4, 6, 2, 5, 7, 3 };

    private ItemController _ItemPick;
    private List<GameObject> ListAllItem = new List<GameObject>();

    private int priceUpgradeCoin;
    private int priceUpgradeGem;

    /// <summary>
    /// Percent of the base stats added per successful level; SetLvMax sets it from the item's
    /// colour.
    /// </summary>
    private int hs;
    /// <summary>
    /// Highest levelItem allowed for the picked item's colour; pricing and upgrading stop once
    /// levelItem reaches it.
    /// </summary>
    private int lvMax;
    private int percentCoin;
    private int percentGem;
    /// <summary>
    /// Roll from 0 to 99, drawn in OnclickUpgrade before the coroutine starts; success needs it to
    /// be below percentCoin or percentGem.
    /// </summary>
    private int rdPercentSucess;
    /// <summary>
    /// Set while EnhanceItem runs so extra clicks during the animation are ignored.
    /// </summary>
    private bool _isEnhancing;
    public BgCraftAndUpgradeItem skeletonBgItem;

    public SystemCraftAndUpgrade _systemCraftAndUpgrade;

    public GameObject _effectCraftBG;
    public GameObject _effectCraftBG2;
    public GameObject _craftParticle;
    
    /// <summary>
    /// Suffixes for the three set-bonus rows in SetCSSet, so CsSet and textCsSet must hold no more
    /// than three entries.
    /// </summary>
    private string[] stringAfterSet = { "[2/6]", "[4/6]", "[6/6]" };

    /// <summary>
    /// Localizes the notice text once, when the object first starts.
    /// </summary>
    private void Start()
    {
        TextNotiUpgrade.text = I2.Loc.ScriptLocalization.Get("UIText/txt_noti_UpgradeIncreaseRate");
    }

    /// <summary>
    /// Resets the glow and the busy flag, rebuilds the item list, and hides both detail panels
    /// until the player picks an item again.
    /// </summary>
    private void OnEnable()
    {
        imageItemEnhance.material.SetFloat("_Glow", 1);
        _isEnhancing = false;
        InstanceItemStart();
        BgUpgrade.SetActive(false);
        BgInfo.SetActive(false);
    }

    private void DeleteChild()
    {
        // Destroy takes effect at the end of the frame, so the old icons stay under content while
        // the new ones are created.
        foreach (Transform child in content)
            Destroy(child.gameObject);
    }

    /// <summary>
    /// Creates one icon for each bag item whose type is not 1 and gives it this controller so it
    /// can report a pick. The icons are collected in ListAllItem and parented only after sorting.
    /// </summary>
    private void InstanceItemStart()
    {
        DeleteChild();
        ListAllItem.Clear();
        for (int i = 0; i < DataController.ItemBags.Count; i++)
        {
            if (DataController.ItemBags[i].type != 1)
            {
                var itemIcon = Instantiate(ItemEnhance);
                itemIcon.GetComponent<ItemEnhance>()._EnhanceCon = GetComponent<EnhanceController>();
                itemIcon.GetComponent<ItemEnhance>().SetInfo(DataController.ItemBags[i]);
                ListAllItem.Add(itemIcon);
            }
        }
        SapXep();
    }

    /// <summary>
    /// Orders icons by colour descending, then typeOfItem ascending, then levelID descending, then
    /// ItemID ascending. When the earlier keys tie, the nested CompareTo calls reduce to comparing
    /// the deciding key's result with 0, which keeps its sign.
    /// </summary>
    class Sort : IComparer<GameObject>
    {
        int IComparer<GameObject>.Compare(GameObject a, GameObject b)
        {
            int returnCompareColorRarity = (b.GetComponent<ItemEnhance>().colorItem).CompareTo(a.GetComponent<ItemEnhance>().colorItem);

            if (returnCompareColorRarity == 0)
            {
                int returnCompareByType = (a.GetComponent<ItemEnhance>().typeOfItem).CompareTo(b.GetComponent<ItemEnhance>().typeOfItem);

                if (returnCompareByType == 0)
                {
                    int returnCompareByLevel = (b.GetComponent<ItemEnhance>().levelID.CompareTo(a.GetComponent<ItemEnhance>().levelID));

                    if (returnCompareByLevel == 0)
                    {
                        return (a.GetComponent<ItemEnhance>().ItemID.CompareTo(b.GetComponent<ItemEnhance>().ItemID))
                            .CompareTo(returnCompareByLevel.CompareTo(returnCompareByType.CompareTo(returnCompareColorRarity.CompareTo(returnCompareColorRarity))));
                    }
                    else
                    {
                        return (returnCompareByLevel.CompareTo(returnCompareByType.CompareTo(returnCompareColorRarity)));
                    }
                }
                return (returnCompareByType.CompareTo(returnCompareColorRarity));
            }

            return (returnCompareColorRarity);
        }
    }

    /// <summary>
    /// Sorts the icons and then parents them in that order, so the sibling order under content
    /// follows the sort; scale and position are reset after SetParent.
    /// </summary>
    private void SapXep()
    {
        ListAllItem.Sort(new Sort());
        for (int i = 0; i < ListAllItem.Count; i++)
        {
            ListAllItem[i].transform.SetParent(content);
            ListAllItem[i].transform.localScale = Vector3.one;
            ListAllItem[i].transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Entry point when an item is picked. The fields it sets are read by every display and upgrade
    /// method, so it must run before OnclickUpgrade or OnclickShowInfoMaterial.
    /// </summary>
    public void SetInfomationItem(ItemController ItemPick,GameObject _objItem)
    {
        _IconItemPick = _objItem;
        _ItemPick = ItemPick;
        // Base template for the same type, levelID, colour and heroID; its stats are the level-0
        // values used for display and for per-level growth.
        _itemBase = DataController.GetInfoItemBytype(_ItemPick.type, _ItemPick.levelID, _ItemPick.colour, _ItemPick.heroID);
        SetInfo();
        SetTypeMaterial();
    }

    /// <summary>
    /// SetLvMax must run before SetPriceUpgrade because the price step compares levelItem against
    /// lvMax. Type 2 items get no special, main-stat or set panels; type 0 shows main stats without
    /// the set panel; other types show both.
    /// </summary>
    private void SetInfo()
    {
        BgUpgrade.SetActive(true);
        BgInfo.SetActive(true);
        SetLvMax();
        SetImage();
        SetTextOther();
        SetPriceUpgrade();

        if (_ItemPick.type != 2)
        {
            SetTextSpecial();
            SetState();
            if (_ItemPick.type == 0)
                StSet.SetActive(false);
            else
            {
                StSet.SetActive(true);
                SetCSSet();
            }

            NormalAttribute.SetActive(true);
        }
        else
        {
            StSet.SetActive(false);
            NormalAttribute.SetActive(false);
            textSpecial.gameObject.SetActive(false);

        }
    }

    /// <summary>
    /// Shows only the material object whose index equals the item's colour.
    /// </summary>
    private void SetTypeMaterial()
    {
        for (int i = 0; i < typeMaterial.Length; i++)
        {
            if (i == _ItemPick.colour)
                typeMaterial[i].SetActive(true);
            else
                typeMaterial[i].SetActive(false);
        }
    }

    /// <summary>
    /// Colour 0 gives 10% growth over 10 levels, colour 1 gives 20% over 12, colour 2 gives 35%
    /// over 15. Any other colour leaves hs and lvMax as set for the previous pick.
    /// </summary>
    private void SetLvMax()
    {
        switch (_ItemPick.colour)
        {
            case 0:
                hs = 10;
                lvMax = 10;
                break;
            case 1:
                hs = 20;
                lvMax = 12;
                break;
            case 2:
                hs = 35;
                lvMax = 15;
                break;
            default:
                break;
        }
    }

    private void SetCSSet()
    {
        // Each row takes its icon index from GameManager.idCsSet for the item's levelID, its value
        // from GameManager.CsSetItem, and its name through IndexCSSet, ending with the set-count
        // suffix.
        for (int i = 0; i < CsSet.Length; i++)
        {
            CsSet[i].sprite = SpriteIconCs[GameManager.idCsSet[_ItemPick.levelID][i]];
            CsSet[i].SetNativeSize();
            textCsSet[i].text ="+ "+ GameManager.CsSetItem[_ItemPick.levelID][i] + " "
                                + I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[IndexCSSet[GameManager.idCsSet[_ItemPick.levelID][i]]]) + "  <color=white>" + stringAfterSet[i] + "</color>";
        }
    }

    private void SetImage()
    {
        // The item sprite is loaded by name from Resources and shared by the info and enhance
        // images.
        Sprite spriteItem = Resources.Load<Sprite>("ImageItem/" + _ItemPick.nameImage);
        imageItem.sprite = spriteItem;
        imageItem.SetNativeSize();
        imageItemEnhance.sprite = spriteItem;
        imageItemEnhance.SetNativeSize();
        // The background and frame arrays are indexed by colour plus one, so each needs at least
        // colour + 2 entries.
        ImageBgItem.sprite = SpriteBg[(_ItemPick.colour + 1)];
        ImageBgItem.SetNativeSize();
        ImageFrameItem.sprite = SpriteFrame[(_ItemPick.colour + 1)];
        ImageFrameItem.SetNativeSize();
    }

    private void SetTextOther()
    {
        // Types 3 and above use set keys such as "InfoItem/Set2_Name" for levelID 1; lower types
        // use keys built from the type name, levelID and heroID + 1.
        if (_ItemPick.type >= 3)
        {
            textDes.text = I2.Loc.ScriptLocalization.Get("InfoItem/Set" + (_ItemPick.levelID + 1) + "_" + GameManager.nameItemType[_ItemPick.type]);
            // The displayed name gets a " +N" suffix only once the item has been enhanced; the
            // enhance-view name never shows it.
            nameItem.text = I2.Loc.ScriptLocalization.Get("InfoItem/Set" + (_ItemPick.levelID + 1) + "_Name") + ((_ItemPick.levelItem != 0) ? " +" + _ItemPick.levelItem : string.Empty);
            nameItemEnhance.text = I2.Loc.ScriptLocalization.Get("InfoItem/Set" + (_ItemPick.levelID + 1) + "_Name");
        }
        else
        {
            textDes.text = I2.Loc.ScriptLocalization.Get("InfoItem/" + GameManager.nameItemType[_ItemPick.type] + "_" + _ItemPick.levelID + "_des_" + (_ItemPick.heroID + 1));
            nameItem.text = I2.Loc.ScriptLocalization.Get("InfoItem/" + GameManager.nameItemType[_ItemPick.type] + "_" + _ItemPick.levelID + "_name_" + (_ItemPick.heroID + 1)) + ((_ItemPick.levelItem != 0) ? " +" + _ItemPick.levelItem : string.Empty);
            nameItemEnhance.text = I2.Loc.ScriptLocalization.Get("InfoItem/" + GameManager.nameItemType[_ItemPick.type] + "_" + _ItemPick.levelID + "_name_" + (_ItemPick.heroID + 1));
        }

        // The level badge is hidden at level 0, and the enhance label is blank.
        if (_ItemPick.levelItem > 0)
        {
            textLevelEnhance.text = "+" + _ItemPick.levelItem;
            textlevel.gameObject.SetActive(true);
            textlevel.text = _ItemPick.levelItem.ToString();
        }
        else
        {
            textlevel.gameObject.SetActive(false);
            textLevelEnhance.text = string.Empty;
        }
    }

    /// <summary>
    /// Special ids 11 and 13 (CDSkill and EffectResist) are shown with a minus sign and all others
    /// with a plus; the value is percentSpecial.
    /// </summary>
    private void SetTextSpecial()
    {
        if (_ItemPick.idSpecial != 11 && _ItemPick.idSpecial != 13)
            textSpecial.text = "+" + _ItemPick.percentSpecial + "% " + I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[_ItemPick.idSpecial]);
        else
            textSpecial.text = "-" + _ItemPick.percentSpecial + "% " + I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[_ItemPick.idSpecial]);

        CSSub.sprite = SpriteIconCs[idIconSub[_ItemPick.idSubStat]];
        CSSub.SetNativeSize();
        SetSubStat(_ItemPick.idSubStat, textSubStat);

        // Only colour 2 items show the special line and the second sub stat; other colours hide
        // them.
        if (_ItemPick.colour == 2)
        {
            textSpecial.gameObject.SetActive(true);
            CSSub2.gameObject.SetActive(true);
            CSSub2.sprite = SpriteIconCs[idIconSub[_ItemPick.idSubStat2]];
            CSSub2.SetNativeSize();
            SetSubStat(_ItemPick.idSubStat2, textSubStat2);
        }
        else
        {
            textSpecial.gameObject.SetActive(false);
            CSSub2.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Writes the item's flat sub-stat value for sub ids 0 to 7 with the matching stat name; any
    /// other id leaves the text unchanged.
    /// </summary>
    private void SetSubStat(int _idSub, Text textSub)
    {
        switch (_idSub)
        {
            case 0:
                textSub.text = "+ " + _ItemPick.subATK + " " + I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[0]);
                break;
            case 1:
                textSub.text = "+ " + _ItemPick.subHP + " " + I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[1]);
                break;
            case 2:
                textSub.text = "+ " + _ItemPick.subArmor + " " + I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[2]);
                break;
            case 3:
                textSub.text = "+ " + _ItemPick.subAtkSpeed + " " + I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[15]);
                break;
            case 4:
                textSub.text = "+ " + _ItemPick.subSpeed + " " + I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[4]);
                break;
            case 5:
                textSub.text = "+ " + _ItemPick.subAntiMagic + " " + I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[5]);
                break;
            case 6:
                textSub.text = "+ " + _ItemPick.subDodge + " " + I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[7]);
                break;
            case 7:
                textSub.text = "+ " + _ItemPick.subCrit + " " + I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[3]);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Chooses which SpriteIconCs index each main-stat row shows for each item type. For type 0 the
    /// second row depends on heroID: 0 uses armor, 1 attack speed, 2 HP, and any other hero speed.
    /// Type 1 only hides the second row.
    /// </summary>
    private void SetState()
    {
        switch (_ItemPick.type)
        {
            case 0:
                SetSpriteCS1(0);
                if (_ItemPick.heroID == 0)
                    SetSpriteCS2(3);
                else if (_ItemPick.heroID == 1)
                    SetSpriteCS2(6);
                else if (_ItemPick.heroID == 2)
                    SetSpriteCS2(1);
                else
                    SetSpriteCS2(4);
                break;
            case 1:
                CS2.gameObject.SetActive(false);
                break;
            case 3:
                SetSpriteCS1(4);
                SetSpriteCS2(0);
                break;
            case 4:
                SetSpriteCS1(9);
                SetSpriteCS2(0);
                break;
            case 5:
                SetSpriteCS1(4);
                SetSpriteCS2(6);
                break;
            case 6:
                SetSpriteCS1(5);
                SetSpriteCS2(1);
                break;
            case 7:
                SetSpriteCS1(1);
                SetSpriteCS2(4);
                break;
            case 8:
                SetSpriteCS1(4);
                SetSpriteCS2(2);
                break;
        }
    }

    /// <summary>
    /// Level 0 items show the base value only; enhanced items also show the gain over the base.
    /// </summary>
    private void SetSpriteCS1(int _CS)
    {
        CS1.sprite = SpriteIconCs[_CS];
        CS1.SetNativeSize();
        if (_ItemPick.levelItem <= 0)
            StatMainOne(_CS, textCs1);
        else
            StatMainMoreOne(_CS, textCs1);
    }

    private void SetSpriteCS2(int _CS2)
    {
        // Re-enables the second row, which an earlier type 1 pick may have hidden.
        CS2.gameObject.SetActive(true);
        CS2.sprite = SpriteIconCs[_CS2];
        CS2.SetNativeSize();
        if (_ItemPick.levelItem <= 0)
            StatMainOne(_CS2, textCs2);
        else
            StatMainMoreOne(_CS2, textCs2);
    }

    /// <summary>
    /// Writes the template's stat truncated to an int, for the same stat indices used by
    /// SetSpriteCS1/2; index 9 is crit damage, shown as a percent.
    /// </summary>
    private void StatMainOne(int _stat, Text textCs)
    {
        switch (_stat)
        {
            case 0:
                textCs.text ="+ "+ (int)(_itemBase.ATK) + " " + I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[0]);
                break;
            case 1:
                textCs.text ="+ "+ (int)(_itemBase.HP) + " " + I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[1]);
                break;
            case 2:
                textCs.text ="+ "+ (int)(_itemBase.Speed) + " " + I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[4]);
                break;
            case 3:
                textCs.text ="+ "+ (int)(_itemBase.Crit) + " " + I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[3]);
                break;
            case 4:
                textCs.text ="+ "+ (int)(_itemBase.Armor) + " " + I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[2]);
                break;
            case 5:
                textCs.text ="+ "+ (int)(_itemBase.AntiMagic) + " " + I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[5]);
                break;
            case 6:
                textCs.text ="+ "+ (int)(_itemBase.AtkSpeed) + " " + I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[15]);
                break;
            case 7:
                textCs.text ="+ "+ (int)(_itemBase.Dodge) + " " + I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[7]);
                break;
            case 9:
                textCs.text ="+ "+ (int)(_itemBase.CritDamage) + "% " + I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[12]);
                break;
        }
    }

    /// <summary>
    /// Shows the base value truncated to an int and, in green, the difference between the picked
    /// item's current stat and the base, rounded to two decimals. HP is truncated instead; for
    /// example HP 1240.5 on a base of 1000 shows "+1000" followed by "(+240)".
    /// </summary>
    private void StatMainMoreOne(int _stat, Text textCs)
    {
        switch (_stat)
        {
            case 0:
                textCs.text ="+ "+ (int)(_itemBase.ATK) + " " + I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[0])
                    + "(<color=#50F64B>+" + System.Math.Round((_ItemPick.ATK - _itemBase.ATK), 2) + "</color>)";
                break;
            case 1:
                textCs.text ="+ "+ (int)(_itemBase.HP) + " " + I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[1])
                    + "(<color=#50F64B>+" + (int)(_ItemPick.HP - _itemBase.HP) + "</color>)";
                break;
            case 2:
                textCs.text ="+ "+ (int)(_itemBase.Speed) + " " + I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[4])
                    + "(<color=#50F64B>+" + System.Math.Round((_ItemPick.Speed - _itemBase.Speed), 2) + "</color>)";
                break;
            case 3:
                textCs.text ="+ "+ (int)(_itemBase.Crit) + " " + I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[3])
                    + "(<color=#50F64B>+" + System.Math.Round((_ItemPick.Crit - _itemBase.Crit), 2) + "</color>)";
                break;
            case 4:
                textCs.text ="+ "+ (int)(_itemBase.Armor) + " " + I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[2])
                    + "(<color=#50F64B>+" + System.Math.Round((_ItemPick.Armor - _itemBase.Armor), 2) + "</color>)";
                break;
            case 5:
                textCs.text ="+ "+ (int)(_itemBase.AntiMagic) + " " + I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[5])
                    + "(<color=#50F64B>+" + System.Math.Round((_ItemPick.AntiMagic - _itemBase.AntiMagic), 2) + "</color>)";
                break;
            case 6:
                textCs.text = "+ " + (int)(_itemBase.AtkSpeed) + " " + I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[15])
                    + "(<color=#50F64B>+" + System.Math.Round((_ItemPick.AtkSpeed - _itemBase.AtkSpeed), 2) + "</color>)";
                break;
            case 7:
                textCs.text ="+ " + (int)(_itemBase.Dodge) + " " + I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[7]) 
                    + "(<color=#50F64B>+" + System.Math.Round((_ItemPick.Dodge - _itemBase.Dodge), 2) + "</color>)";
                break;
            case 9:
                textCs.text = "+ " + (int)(_itemBase.CritDamage) + "% " + I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[12])
                     + "(<color=#50F64B>+" + System.Math.Round((_ItemPick.CritDamage - _itemBase.CritDamage), 2) + "%</color>)";
                break;
        }
    }

    /// <summary>
    /// Fills the price, success-rate and material views for the next level, or the max texts once
    /// levelItem has reached lvMax.
    /// </summary>
    private void SetPriceUpgrade()
    {
        if (_ItemPick.levelItem < lvMax)
        {
            // priceUp and priceUpGem are underscore-separated lists indexed by the current
            // levelItem, so each needs an entry for every level below lvMax.
            string[] st1 = _itemBase.priceUp.Split('_');
            string[] st2 = _itemBase.priceUpGem.Split('_');
            priceUpgradeCoin = int.Parse(st1[_ItemPick.levelItem]);
            priceUpgradeGem =  int.Parse(st2[_ItemPick.levelItem]);
			// With that talent active, a tenth is taken off using integer division; for example
			// 255 becomes 255 - 25 = 230.
			if(GameManager.levelTalentSupportFake[8] > 0)
			{
				priceUpgradeCoin = Mathf.RoundToInt(priceUpgradeCoin - priceUpgradeCoin/10);
				priceUpgradeGem = Mathf.RoundToInt(priceUpgradeGem - priceUpgradeGem/10);
			}

            // The base rate for this colour and level gains one point per stored failure, and the
            // gem rate adds 15 more, capped at 100. For example, 60 plus 3 failures gives 63% for
            // coins and 78% for gems.
            percentCoin = GameManager.percent[_ItemPick.colour][_ItemPick.levelItem] + _ItemPick.numberFailed;
            percentGem = percentCoin + 15;
            if (percentGem > 100)
                percentGem = 100;

            textPriceUpgradeCoin.text = priceUpgradeCoin.ToString();
            textPriceUpgradeGem.text = priceUpgradeGem.ToString();
            textpercentUpCoin.text = I2.Loc.ScriptLocalization.Get("UIText/txt_rateSuccess") + percentCoin + "%";
            textpercentUpGem.text = I2.Loc.ScriptLocalization.Get("UIText/txt_rateSuccess") + percentGem + "%";

            // Colour 0 items show no material box. For other colours the owned count is shown in
            // white when it meets the requirement for this level and in red when it does not.
            if(_ItemPick.colour > 0)
            {
                bgMaterial.SetActive(true);
                ImageMaterial.sprite = spriteMaterial[GameManager.idMaterialItem[_ItemPick.colour][_ItemPick.type]];
                ImageMaterial.SetNativeSize();

                if(GameManager.MaterialUpgrade[GameManager.idMaterialItem[_ItemPick.colour][_ItemPick.type]] >= GameManager.conditionMaterial[_ItemPick.colour][_ItemPick.levelItem])
                {
                    textMaterial.text = "<color=white>" + GameManager.MaterialUpgrade[GameManager.idMaterialItem[_ItemPick.colour][_ItemPick.type]] + "</color>/" + GameManager.conditionMaterial[_ItemPick.colour][_ItemPick.levelItem];
                }
                else
                {
                    textMaterial.text = "<color=red>" + GameManager.MaterialUpgrade[GameManager.idMaterialItem[_ItemPick.colour][_ItemPick.type]]+ "</color>/" + GameManager.conditionMaterial[_ItemPick.colour][_ItemPick.levelItem];
                }
            }
            else
            {
                bgMaterial.SetActive(false);
            }
        }
        else
        {
            bgMaterial.SetActive(false);
            textPriceUpgradeCoin.text = I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_Max");
            textPriceUpgradeGem.text = I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_Max");
            textpercentUpCoin.text = string.Empty;
            textpercentUpGem.text = string.Empty;
        }
    }
	
    /// <summary>
    /// _typeBtn 0 pays with coins and any other value pays with gems. Both paths require enough
    /// material first, and notice 16 is shown otherwise. The success roll is drawn here, before
    /// currency is checked in EnhanceItem.
    /// </summary>
    public void OnclickUpgrade(int _typeBtn)
    {
        if (_isEnhancing)
            return;
        if (_ItemPick.levelItem < lvMax)
        {
            rdPercentSucess = Random.Range(0, 100);
            if (_typeBtn == 0)
            {
                if (GameManager.MaterialUpgrade[GameManager.idMaterialItem[_ItemPick.colour][_ItemPick.type]] >= GameManager.conditionMaterial[_ItemPick.colour][_ItemPick.levelItem])
                {
                    StartCoroutine(EnhanceItem(0));
                }
                else
                {
                    _systemCraftAndUpgrade.ShowNotifice(16);
                }
            }
            else
            {
                if (GameManager.MaterialUpgrade[GameManager.idMaterialItem[_ItemPick.colour][_ItemPick.type]] >= GameManager.conditionMaterial[_ItemPick.colour][_ItemPick.levelItem])
                {
                    StartCoroutine(EnhanceItem(1));
                }
                else
                {
                    _systemCraftAndUpgrade.ShowNotifice(16);
                }
            }
        }
        else
        {
            _systemCraftAndUpgrade.ShowNotifice(5);
        }
    }

    /// <summary>
    /// Exposes the enhance image's material "_Glow" float as a property so DOTween can tween it.
    /// </summary>
    private float GlowValue
    {
        get
        {
            return imageItemEnhance.material.GetFloat("_Glow");
        }
        set
        {
            imageItemEnhance.material.SetFloat("_Glow", value);
        }
    }

    /// <summary>
    /// Plays the charging effect: a particle under the item, destroyed after 2 seconds; a glow
    /// tween from the current value to 5 over 2 seconds that resets to 1; and a long shake. After 1
    /// second the shake is completed and a short, strong shake starts, followed by fading in the
    /// second background. The waits add up to 1.4 seconds before the caller continues.
    /// </summary>
    IEnumerator PrepareEnhance()
    {

        _effectCraftBG.SetActive(true);
        Tween shakeEff = null;
        var _effect = Instantiate(_craftParticle);
        _effect.transform.parent = imageItemEnhance.transform;
        _effect.transform.localPosition = Vector3.zero;
        _effect.transform.localScale = new Vector3(10, 10, 10);
        Destroy(_effect, 2f);
        DOTween.To(() => GlowValue, x => GlowValue = x, 5, 2).OnComplete(() =>
        {
            imageItemEnhance.material.SetFloat("_Glow", 1);
        });
        skeletonBgItem.SetAnimation(1);
        shakeEff = _systemCraftAndUpgrade.transform.DOShakePosition(3.5f, 5f);
        yield return new WaitForSeconds(1f);
        if(shakeEff != null && shakeEff.IsPlaying())
            shakeEff.Complete();
        
        shakeEff = _systemCraftAndUpgrade.transform.DOShakePosition(0.6f, 40f, 20);
        yield return new WaitForSeconds(0.1f);
        _effectCraftBG2.SetActive(true);
        _effectCraftBG2.GetComponent<Image>().DOFade(1, 0.2f);
        yield return new WaitForSeconds(0.3f);
    }

    /// <summary>
    /// Checks currency before the effects, so a shortfall only shows a notice and uses no
    /// materials. Costs are taken after PrepareEnhance, whichever way the roll goes.
    /// </summary>
    private IEnumerator EnhanceItem(int type)
    {
        _isEnhancing = true;
        if (type == 0)
        {
            if (GameManager.totalCoin >= priceUpgradeCoin)
            {
                yield return PrepareEnhance();
                GameManager.MaterialUpgrade[GameManager.idMaterialItem[_ItemPick.colour][_ItemPick.type]] -= GameManager.conditionMaterial[_ItemPick.colour][_ItemPick.levelItem];
                GameManager.totalCoin -= priceUpgradeCoin;
                // A success clears the failure count and waits for UpgradeSuccess to finish. A
                // coin failure adds 1 to numberFailed and SetPriceUpgrade shows the raised rate.
                if (rdPercentSucess < percentCoin)
                {
                    _ItemPick.numberFailed = 0;
                    MasterAudio.PlaySound("UISFX", 1f, null, 0f, "enhanceSuccess", null, false);

                    yield return StartCoroutine(UpgradeSuccess());
                }
                else
                {
                    MasterAudio.PlaySound("UISFX", 1f, null, 0f, "enhanceFailed", null, false);
                    _ItemPick.numberFailed++;
                    SetPriceUpgrade();
                    _systemCraftAndUpgrade.ShowNotifice(17);
                }
            }
            else
            {
                _systemCraftAndUpgrade.ShowNotifice(6);
            }
        }
        else
        {
            if (GameManager.totalGem >= priceUpgradeGem)
            {
                yield return PrepareEnhance();
                GameManager.totalGem -= priceUpgradeGem;
                GameManager.MaterialUpgrade[GameManager.idMaterialItem[_ItemPick.colour][_ItemPick.type]] -= GameManager.conditionMaterial[_ItemPick.colour][_ItemPick.levelItem];
                if (rdPercentSucess < percentGem)
                {
                    _ItemPick.numberFailed = 0;
                    MasterAudio.PlaySound("UISFX", 1f, null, 0f, "enhanceSuccess", null, false);

                    yield return StartCoroutine(UpgradeSuccess());
                }
                else
                {
                    MasterAudio.PlaySound("UISFX", 1f, null, 0f, "enhanceFailed", null, false);
                    // A gem failure adds 2 to the failure count, against 1 for a coin failure.
                    _ItemPick.numberFailed += 2;
                    SetPriceUpgrade();
                    _systemCraftAndUpgrade.ShowNotifice(17);
                }
            }
            else
            {
                _systemCraftAndUpgrade.ShowNotifice(13);
            }
        }
        // Runs on every path, including when currency was short, to hide both effect backgrounds
        // and allow the next attempt.
        _effectCraftBG2.GetComponent<Image>().DOFade(0, 0.3f).OnComplete(() => _effectCraftBG2.SetActive(false));
        _effectCraftBG.SetActive(false);
        _isEnhancing = false;
    }
    
    /// <summary>
    /// After a 0.2 second pulse of the level label, raises levelItem and adds hs percent of each
    /// base stat to the item. For example, base ATK 50 with hs 20 adds 10 per level. Type 4 items
    /// also gain 1 crit damage. The panels, missions and the picked icon are refreshed afterwards.
    /// </summary>
    IEnumerator UpgradeSuccess()
    {
        skeletonBgItem.SetAnimation(0);
        textLevelEnhance.transform.DOScale(new Vector3(0.12f, 0.12f, 0.12f), 0.2f).OnComplete(() =>
        {
            textLevelEnhance.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        });
        yield return new WaitForSeconds(0.2f);
        _ItemPick.levelItem++;
        _ItemPick.ATK = _ItemPick.ATK + (_itemBase.ATK * hs / 100f);
        _ItemPick.HP = _ItemPick.HP + ((_itemBase.HP * hs) / 100f);
        _ItemPick.Armor = _ItemPick.Armor + ((_itemBase.Armor * hs) / 100f);
        _ItemPick.AtkSpeed = _ItemPick.AtkSpeed + ((_itemBase.AtkSpeed * hs) / 100f);
        _ItemPick.Speed = _ItemPick.Speed + ((_itemBase.Speed * hs) / 100f);
        _ItemPick.AntiMagic = _ItemPick.AntiMagic + ((_itemBase.AntiMagic * hs) / 100f);
        _ItemPick.Crit = _ItemPick.Crit + ((_itemBase.Crit * hs) / 100f);
        if (_ItemPick.type == 4)
        {
            _ItemPick.CritDamage = _ItemPick.CritDamage + 1f;
        }
        SetInfo();
        checkMisionLevelItem(_ItemPick.levelItem);
        _IconItemPick.GetComponent<ItemEnhance>().SetInfoAgain();
    }

    /// <summary>
    /// Reports one level-upgrade event to the mission system and raises mission 59's progress to
    /// the new level if that is higher; progress never goes down.
    /// </summary>
    public void checkMisionLevelItem(int _lvl)
    {
        EventManager.TriggerEvent("MissionSystem", TYPE_MISIONS.LEVEL_UPGRADE_ITEM, 1);
        MissionMain _mission = DataController.GetMissionMainByID(59);

        if (_mission.progress < _lvl)
        {
            _mission.progress = _lvl;
        }
    }
    
    /// <summary>
    /// Opens the material info for the material id chosen by the picked item's colour and type.
    /// </summary>
    public void OnclickShowInfoMaterial()
    {
        int _id = GameManager.idMaterialItem[_ItemPick.colour][_ItemPick.type];
        _systemCraftAndUpgrade.ShowInfoMateral(1, _id);
    }
}
