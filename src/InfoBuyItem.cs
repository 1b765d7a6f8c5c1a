/*
 * Shows the purchase popup for the shop entry in itemRf and carries out the purchase. Start picks
 * a layout by itemRf.typeShop: 0–2 is a currency bundle, 3 is equipment with its stats, and 4 and
 * above is a material stack. It then fills the price label and currency icon. OnclickOk checks and
 * deducts the balance chosen by idPrice. AfterBuySuccess credits the goods, raises mission events,
 * marks the entry sold out, refreshes the shop's buy buttons and destroys the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;

public class InfoBuyItem : MonoBehaviour
{
    //UI
    public ItemsRefresh itemRf;
    public GameObject[] ItemOrOther;

    //UiSpecialShop
    public SystemShopController _systemShop;

    //Item
    public Image ImageItem, ImageFrame,ImageOther,CSSub, CS2, CS1,ImagePrice;
    public Text textName,textDes,textDesOther,textPrice,textNumberOther;
    public Text textSubStat, textSpecial, textCs1, textCs2;
    public Sprite[] spriteOther, spriteFrame, SpriteIconCs,spritePrice;
    //int
    private int countI;

    //private
    int[] idSubVN = new int[] {0,1,4,6,2,5,7,3 };
    /// <summary>
    /// Indexed by typeShop - 4, so its three entries cover material shop types 4, 5 and 6.
    /// </summary>
    private string[] _nameTypeMaterial = new string[] { "Material","MaterialUpgrade","MaterialSpecial"};
    private string[] _nameTypeResource = new string[] { "Coins", "SoulStone","SoulEnergy" };
    private string[] nameOther = new string[] {"Gold", "SoulStone","Energy" };
    /// <summary>
    /// Stat names indexed by itemRf.idSpecial to build the "UIText/txt_" key of the special bonus
    /// line; entries 11 and 13 are shown with a minus sign.
    /// </summary>
    private string[] Des = new string[] { "Damage", "HP", "Armor" , "CritRate", "Speed", "ResistMagic" ,
        "Pene", "Evasion", "DamageSkill","Exp","Gold","CDSkill","CritDamage","EffectResist","BackStab","AttackSpeed" };
    void Start()
    {
        // Currency and material entries hide ItemOrOther[1], and equipment hides ItemOrOther[0],
        // so only the filled layout stays visible.
        if (itemRf.typeShop < 3)
        {
            ItemOrOther[1].SetActive(false);
            SetOther();
        }

        else if (itemRf.typeShop == 3)
        {
            ItemOrOther[0].SetActive(false);
            SetItem();
        }
        else
        {
            ItemOrOther[1].SetActive(false);
            SetImageMaterial();

        }

        // The price label puts valuePrice after the localized purchase caption, and idPrice picks
        // the currency icon, the same index OnclickOk uses to choose coins (0) or gems (1).
        textPrice.text = I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_Purchare") + " "+ itemRf.valuePrice.ToString();
        ImagePrice.sprite = spritePrice[itemRf.idPrice];
    }
    void SetImageMaterial()
    {
        textNumberOther.text = "x" + itemRf.numberShop.ToString();
        // Keys join the material prefix with itemRf.type; typeShop 5 with type 3 gives the name
        // key "UIText/txt_MaterialUpgrade_3".
        textName.text = I2.Loc.ScriptLocalization.Get("UIText/txt_" + _nameTypeMaterial[itemRf.typeShop - 4] + "_" + itemRf.type);
        textDes.text = I2.Loc.ScriptLocalization.Get("InfoItem/Des_" + _nameTypeMaterial[itemRf.typeShop - 4] + "_" + itemRf.type);
        textDesOther.text = I2.Loc.ScriptLocalization.Get("InfoItem/UseTo_" + _nameTypeMaterial[itemRf.typeShop - 4] + "_" + itemRf.type);
        ImageOther.transform.localScale = new Vector3(1, 1, 1);

        // Each material group has its own sprite number range: type as is for 4, type + 100 for 5,
        // and type + 1000 otherwise, so typeShop 5 with type 3 loads "ImageMaterial/Material103".
        if (itemRf.typeShop == 4) { SetImageMaterial(itemRf.type); }
        else if (itemRf.typeShop == 5) { SetImageMaterial(itemRf.type + 100); }
        else { SetImageMaterial(itemRf.type + 1000); }
        ImageOther.SetNativeSize();

    }
    void SetImageMaterial(int _typeMat)
    {
        Sprite spr = (Sprite)Resources.Load<Sprite>("ImageMaterial/Material" + _typeMat);
        ImageOther.sprite = spr;
    }
    void SetOther()
    {
        textName.text = I2.Loc.ScriptLocalization.Get("UIText/txt_" + nameOther[itemRf.typeShop]);
        textNumberOther.text = "x" + itemRf.numberShop.ToString();
        textDes.text = I2.Loc.ScriptLocalization.Get("InfoItem/Des_" + _nameTypeResource[itemRf.typeShop]);
        textDesOther.text = I2.Loc.ScriptLocalization.Get("InfoItem/UseTo_" + _nameTypeResource[itemRf.typeShop]);

        // Currency icons are shown at half scale after SetNativeSize, whereas material icons are
        // set to full scale.
        ImageOther.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        ImageOther.sprite = spriteOther[itemRf.typeShop];
        ImageOther.SetNativeSize();
    }
    /// <summary>
    /// Fills the equipment layout: name and description, item image, rarity frame, then the special
    /// and sub-stat line and the main stat slots.
    /// </summary>
    void SetItem()
    {
        // Types 3 and above use set keys built from levelID + 1; lower types use per-hero keys,
        // e.g. levelID 2 and heroID 1 give "InfoItem/<type name>_2_name_2".
        if (itemRf.type >= 3)
        {
            textDes.text = I2.Loc.ScriptLocalization.Get("InfoItem/Set" + (itemRf.levelID + 1) + "_" + GameManager.nameItemType[itemRf.type]);
            textName.text = I2.Loc.ScriptLocalization.Get("InfoItem/Set" + (itemRf.levelID + 1) + "_Name");
        }
        else
        {
            textDes.text = I2.Loc.ScriptLocalization.Get("InfoItem/" + GameManager.nameItemType[itemRf.type] + "_" + itemRf.levelID + "_des_" + (itemRf.heroID + 1));
            textName.text = I2.Loc.ScriptLocalization.Get("InfoItem/" + GameManager.nameItemType[itemRf.type] + "_" + itemRf.levelID + "_name_" + (itemRf.heroID + 1));
        }
        Sprite spr = (Sprite)Resources.Load<Sprite>("ImageItem/" + itemRf.nameImage);
        ImageItem.sprite = spr;
        ImageItem.SetNativeSize();

        ImageFrame.sprite = spriteFrame[itemRf.colour];
        ImageFrame.SetNativeSize();

        SetTextSpecial();
        SetState();
    }
    void SetTextSpecial()
    {
        // Only colour 2 and above shows a special bonus; idSpecial 11 with percentSpecial 10 reads
        // "-10% " plus the localized CDSkill text, while idSpecial 0 would read "+10% " plus
        // Damage.
        if (itemRf.colour < 2) { textSpecial.gameObject.SetActive(false); }
        else
        {
            textSpecial.gameObject.SetActive(true);
            if (itemRf.idSpecial != 11 && itemRf.idSpecial != 13)
            {
                textSpecial.text = "+" + itemRf.percentSpecial + "% " + I2.Loc.ScriptLocalization.Get("UIText/txt_" + Des[itemRf.idSpecial]);
            }
            else
            {
                textSpecial.text = "-" + itemRf.percentSpecial + "% " + I2.Loc.ScriptLocalization.Get("UIText/txt_" + Des[itemRf.idSpecial]);
            }
        }

        CSSub.sprite = SpriteIconCs[idSubVN[itemRf.idSubStat]];
        CSSub.SetNativeSize();
        // Each idSubStat from 0 to 7 picks the matching sub field, so the number shown agrees with
        // the icon chosen through idSubVN.
        switch (itemRf.idSubStat)
        {
            case 0: textSubStat.text = itemRf.subATK.ToString(); break;
            case 1: textSubStat.text = itemRf.subHP.ToString(); break;
            case 2: textSubStat.text = itemRf.subArmor.ToString(); break;
            case 3: textSubStat.text = itemRf.subAtkSpeed.ToString(); break;
            case 4: textSubStat.text = itemRf.subSpeed.ToString(); break;
            case 5: textSubStat.text = itemRf.subAntiMagic.ToString(); break;
            case 6: textSubStat.text = itemRf.subDodge.ToString(); break;
            case 7: textSubStat.text = itemRf.subCrit.ToString(); break;
        }
    }
    /// <summary>
    /// Chooses the main stats shown for each item type; the icon index passed to
    /// SetSpriteCS1/SetSpriteCS2 also selects the value: 0 ATK, 1 HP, 2 Speed, 3 Crit, 4 Armor, 5
    /// AntiMagic, 6 AtkSpeed, 7 Dodge, 9 CritDamage.
    /// </summary>
    void SetState()
    {
        switch (itemRf.type)
        {
            case 0:
                SetSpriteCS1(0);
                // For type 0 the second stat depends on heroID: 0 gives Crit, 1 AtkSpeed, 2 HP,
                // and any other hero Armor.
                if (itemRf.heroID == 0) { SetSpriteCS2(3); }
                else if (itemRf.heroID == 1) { SetSpriteCS2(6); }
                else if (itemRf.heroID == 2) { SetSpriteCS2(1); }
                else { SetSpriteCS2(4); }
                break;
            // Type 1 only hides CS2 and leaves CS1 as it is; type 2 matches no case, so both slots
            // keep what they already show.
            case 1:
                CS2.gameObject.SetActive(false);
                break;
            case 3:
                SetSpriteCS1(4);
                SetSpriteCS2(0); break;
            case 4:
                SetSpriteCS1(9);
                CS2.gameObject.SetActive(false);
                break;
            case 5:
                SetSpriteCS1(4);
                SetSpriteCS2(6); break;
            case 6:
                SetSpriteCS1(5);
                CS2.gameObject.SetActive(false); break;
            case 7:
                SetSpriteCS1(1);
                SetSpriteCS2(4); break;
            case 8:
                SetSpriteCS1(4);
                SetSpriteCS2(2); break;
        }
    }
    void SetSpriteCS1(int CS)
    {
        CS1.sprite = SpriteIconCs[CS];
        CS1.SetNativeSize();
        switch (CS)
        {
            case 0: textCs1.text = itemRf.ATK.ToString(); break;
            case 1: textCs1.text = itemRf.HP.ToString(); break;
            case 2: textCs1.text = itemRf.Speed.ToString(); break;
            case 3: textCs1.text = itemRf.Crit.ToString(); break;
            case 4: textCs1.text = itemRf.Armor.ToString(); break;
            case 5: textCs1.text = itemRf.AntiMagic.ToString(); break;
            case 6: textCs1.text = itemRf.AtkSpeed.ToString(); break;
            case 7: textCs1.text = itemRf.Dodge.ToString(); break;
            case 9: textCs1.text = itemRf.CritDamage.ToString(); break;
        }
    }
    void SetSpriteCS2(int _CS2)
    {
        CS2.gameObject.SetActive(true);
        CS2.sprite = SpriteIconCs[_CS2];
        CS2.SetNativeSize();
        switch (_CS2)
        {
            case 0: textCs2.text = itemRf.ATK.ToString(); break;
            case 1: textCs2.text = itemRf.HP.ToString(); break;
            case 2: textCs2.text = itemRf.Speed.ToString(); break;
            case 3: textCs2.text = itemRf.Crit.ToString(); break;
            case 4: textCs2.text = itemRf.Armor.ToString(); break;
            case 5: textCs2.text = itemRf.AntiMagic.ToString(); break;
            case 6: textCs2.text = itemRf.AtkSpeed.ToString(); break;
            case 7: textCs2.text = itemRf.Dodge.ToString(); break;
            case 9: textCs2.text = itemRf.CritDamage.ToString(); break;
        }
    }

    /// <summary>
    /// Charges valuePrice in the currency named by idPrice: 0 takes coins and shows notice 6 when
    /// short, 1 takes gems and shows notice 13; any other idPrice does nothing and the popup stays
    /// open.
    /// </summary>
    public void OnclickOk()
    {
        switch (itemRf.idPrice)
        {
            case 0:
                if (GameManager.totalCoin >= itemRf.valuePrice)
                {
                    GameManager.totalCoin -= itemRf.valuePrice;
                    AfterBuySuccess();

                }
                else _systemShop.ShowNotifice(6);
                break;
            case 1:
                if (GameManager.totalGem >= itemRf.valuePrice)
                {
                    GameManager.totalGem -= itemRf.valuePrice;
                    AfterBuySuccess();

                }
                else _systemShop.ShowNotifice(13);
                break;
        }
    }
    /// <summary>
    /// Credits the goods by typeShop: 0 coins, 1 stone, 2 energy, 3 a new bag item, and 4–6 add
    /// numberShop to the material array indexed by itemRf.type. Coin and stone amounts also go to
    /// mission ids 51 and 53. The entry is then flagged soldOut = 1 before _systemShop.CheckBtnBuy
    /// runs.
    /// </summary>
    void AfterBuySuccess()
    {
        if (itemRf.typeShop == 0)
        {
            GameManager.totalCoin += itemRf.numberShop;
            EventManager.TriggerEvent("MissionSystem", 51, itemRf.numberShop);
        }
        else if (itemRf.typeShop == 1)
        {
            GameManager.totalStone += itemRf.numberShop;
            EventManager.TriggerEvent("MissionSystem", 53, itemRf.numberShop);
        }
        else if (itemRf.typeShop == 2)
        {
            GameManager.totalEnergy += itemRf.numberShop;
        }

        else if (itemRf.typeShop == 3)
        {
            AddItemToList();
        }
        else if (itemRf.typeShop == 4)
        {
            GameManager.NumberMaterial[itemRf.type] += itemRf.numberShop;

        }
        else if (itemRf.typeShop == 5)
        {
            GameManager.MaterialUpgrade[itemRf.type] += itemRf.numberShop;

        }
        else
        {
            GameManager.MaterialCondition[itemRf.type] += itemRf.numberShop;
        }

        checkMission();

        itemRf.soldOut = 1;
        _systemShop.CheckBtnBuy();
        Destroy(this.gameObject);
    }
    void checkMission()
    {
        // Mission ids 67 and 1015 are raised with a count of 1 for every successful purchase,
        // whatever was bought.
        EventManager.TriggerEvent("MissionSystem", 67, 1);
        EventManager.TriggerEvent("MissionSystem", 1015, 1);
    }
    public void OnclickNo()
    {
        Destroy(this.gameObject);
    }
    public void AddItemToList()
    {
        countI = 0;
        for (int i = 0; i < DataController.ItemBags.Count; i++)
        {
            // Only entries with isUse == -1 count toward the bag limit; for example, 30 such
            // entries with totalSlotBag 30 block the add and show notice 14.
            if (DataController.ItemBags[i].isUse == -1) countI += 1;
        }
        
        if (countI < GameManager.totalSlotBag)
        {
            // GameManager.countList is passed first, and ItemBags.Count, the index the item takes
            // once added, is passed too; stats, sub-stats and the special bonus are copied from
            // itemRf.
            ItemController Items = ItemController.Create((int)GameManager.countList, itemRf.type, itemRf.levelID, itemRf.colour,
                itemRf.heroID, 0,
                itemRf.requied, -1, DataController.ItemBags.Count, itemRf.nameImage, itemRf.HP, itemRf.ATK, itemRf.Armor, itemRf.AntiMagic,
                itemRf.Speed, itemRf.AtkSpeed, itemRf.Dodge, itemRf.Crit,itemRf.CritDamage,
                itemRf.subHP, itemRf.subATK, itemRf.subArmor, itemRf.subAntiMagic, itemRf.subSpeed, itemRf.subAtkSpeed, itemRf.subDodge, itemRf.subCrit,
                 "0", "0", "0", "0", "0", "0", "0", "0"
                 , itemRf.priceUp, itemRf.priceUpGem, 30, itemRf.idSubStat, itemRf.idSubStat2, itemRf.idSpecial, 
                 itemRf.percentSpecial,"0","0",0,0
                 );

            DataController.ItemBags.Add(Items);
            // countList advances only after a successful add, so each created item gets a new
            // counter value.
            GameManager.countList += 1;
        }
        else { _systemShop.ShowNotifice(14); }
    }

}
