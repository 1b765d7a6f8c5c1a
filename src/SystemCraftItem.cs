/*
 * Runs a crafting panel. Category tabs filter which ItemCraft recipes are active. Tapping a recipe
 * calls SetItemCraft, which stores it in _itemC and fills the preview, the material slots and the
 * stat texts. SetMaterialCraft also fills ListMat and ListNumberMat, and checkCraft, CraftItem and
 * OnlickShowInfo then read those lists. OnclickCraft checks bag space, coins and materials before
 * CraftItem removes the costs and adds the new item to DataController.ItemBags. A chain of tweens
 * follows: a particle flies along a path, the received item animates, then the reward notice
 * appears, and only the last step clears the isCraft guard.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SystemCraftItem : MonoBehaviour
{
    public ItemCraft[] allItemCraft;
    ItemController _itemC;
    public GameObject bgCraft;
    public GameObject StSet;
    public GameObject[] iconInBtn;
    public GameObject[] systemAllInfoCraftAndItem;
    public GameObject[] btnCraftAndItem;
    public GameObject[] typeMaterial;
    public GameObject selectItemCraft;
    public GameObject bulletParticle;
    public GameObject BonusItemReceive;
    public GameObject PaticleItemReceive;
    public Transform BtnCraft;
    public Image[] CategoryTypeItem, iconCategoryType, MaterialCondition, CsSet, CSSub;
    public Image ImageItemCraft, ImageBonusItemReceive, CS1, CS2;
    public Sprite[] btnCategoryTypeItem, spriteIconTypeLight, spriteIconTypeGray, SpriteIconCs;
    public Text[] textNameBtnTypeItem, textNumberMaterial;
    public Text textCs1, textCs2, textDes, nameItem, priceCraft;
    public Text[] textCsSet;
    public Text[] textSubStat;

    /// <summary>
    /// Localization key suffixes appended to "UIText/txt_". Their positions matter because
    /// IndexCSSet, SetCSSub and StatMainOne index into this array by number.
    /// </summary>
    private string[] DesSpecial = new string[] { "Damage", "HP", "Armor", "CritRate", "Speed", "ResistMagic", "Pene", "Evasion", "DamageSkill", "Exp", "Gold", "CDSkill", "CritDamage", "EffectResist", "BackStab", "AttackSpeed" };
    /// <summary>
    /// Maps a set-bonus icon id from GameManager.idCsSet to a DesSpecial index. For example, icon
    /// id 2 maps to index 4, which is "Speed".
    /// </summary>
    private int[] IndexCSSet = new int[] { 0, 1, 4, 3, 2, 5, 15, 7 };
    /// <summary>
    /// Maps a sub-stat id from SubFollowType to a SpriteIconCs index. For example, sub id 3 uses
    /// icon 6.
    /// </summary>
    private int[] idIconSub = new int[] { 0, 1, 4, 6, 2, 5, 7, 3 };
    /// <summary>
    /// Holds the colour-material count needed per item type when _itemC.colour &gt; 0, indexed by
    /// _itemC.type, so its 9 entries cover types 0–8. For example, a type 4 item needs 3.
    /// </summary>
    private int[] numberSoulLamp = new int[] { 4, 0, 0, 1, 3, 1, 3, 2, 1};
    /// <summary>
    /// Lists the sub-stat ids shown for each item type, indexed by _itemC.type. For example, type 0
    /// lists 0, 3 and 7, which SetCSSub renders as Damage, AttackSpeed and CritRate.
    /// </summary>
    private int[][] SubFollowType = new int[][] {
                                                  new int[] { 0,3,7},
                                                  new int[] { 0 },
                                                  new int[] { 0 },
                                                  new int[] { 1,2,3,4},
                                                  new int[] { 0,1,2,4},
                                                  new int[] { 1,2,4,6},
                                                  new int[] { 0,1,2,4},
                                                  new int[] { 2,3,4,6},
                                                  new int[] {1,2,3,6}
                                                };

    public Sprite[] spriteBorderMaterial;
    public Image[] _borderMaterial;
    public BgCraftAndUpgradeItem skeletonBgItem;
    public SystemCraftAndUpgrade _systemCraftAndUpgrade;

    public GameObject[] _effectCraft;
    public Transform[] posCategoryColourItem;
    /// <summary>
    /// Holds one visibility flag per colour group. They start true to match groups that are visible
    /// at launch, and OnclickCategoryColourItem flips them.
    /// </summary>
    private bool[] isHaveColourItem = new bool[] { true, true, true };
    private List<GameObject> _listItem = new List<GameObject>();
    /// <summary>
    /// Holds the set-piece thresholds appended to set-bonus rows. SetCSSet indexes this array by
    /// row, so CsSet should have at most three rows.
    /// </summary>
    private string[] stringAfterSet = new string[] {"[2/6]","[4/6]","[6/6]" };

    /// <summary>
    /// Material ids taken from _itemC.idMaterial, 1-based, with zeros dropped. Each id pairs by
    /// position with ListNumberMat.
    /// </summary>
    private List<int> ListMat = new List<int>();
    private List<int> ListNumberMat = new List<int>();
    public ContentSizeFitter _content;
    public SetDataItemsInGame _SetIt;
    /// <summary>
    /// Starts with the detail panel hidden, starts the endless particle spin and opens tab 0.
    /// </summary>
    void Start()
    {
        bgCraft.SetActive(false);
        _listItem.Clear();
        RotateParticle();
        OnclickCategoryTypeItem(0);
    }
    void RotateParticle()
    {
        // Rotates the particle a full -360° over 2 seconds. Yoyo with infinite loops makes it
        // swing back and forth forever.
        PaticleItemReceive.transform.DORotate(new Vector3(0, 0, -360), 2, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
    }

    /// <summary>
    /// Gives the chosen tab the active sprite, light icon, dark text and larger scale, and disables
    /// its button so it can't be pressed again. Every other tab gets the inactive look. The icon,
    /// sprite and text arrays must be as long as CategoryTypeItem.
    /// </summary>
    public void OnclickCategoryTypeItem(int id)
    {
        bgCraft.SetActive(false);
        selectItemCraft.SetActive(false);
        for (int i = 0; i < CategoryTypeItem.Length; i++)
        {
            if (i == id)
            {
                CategoryTypeItem[i].sprite = btnCategoryTypeItem[0];
                CategoryTypeItem[i].SetNativeSize();
                CategoryTypeItem[i].GetComponent<Button>().interactable = false;
                iconCategoryType[i].sprite = spriteIconTypeLight[i];
                iconCategoryType[i].SetNativeSize();
                textNameBtnTypeItem[i].color = new Color(0, 0, 0, 1);
                textNameBtnTypeItem[i].GetComponent<Outline>().effectColor = new Color(1, 1, 1, 1);
                textNameBtnTypeItem[i].transform.localScale = new Vector3(0.12f, 0.12f, 0.12f);
            }
            else
            {
                CategoryTypeItem[i].sprite = btnCategoryTypeItem[1];
                CategoryTypeItem[i].SetNativeSize();
                CategoryTypeItem[i].GetComponent<Button>().interactable = true;
                iconCategoryType[i].sprite = spriteIconTypeGray[i];
                iconCategoryType[i].SetNativeSize();
                textNameBtnTypeItem[i].color = new Color(1, 1, 1, 1);
                textNameBtnTypeItem[i].GetComponent<Outline>().effectColor = new Color(0, 0, 0, 1);
                textNameBtnTypeItem[i].transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            }
        }
        // Filters first so the forced layout rebuild measures only the active recipes.
        checkItemCraft(id);
        CheckChildSizeFitter();
    }
    /// <summary>
    /// Converts a tab id to an item type. Tab 0 maps to type 0, and any other tab n maps to n + 2,
    /// so tab 1 shows type 3. No non-negative tab id reaches types 1 or 2.
    /// </summary>
    void checkItemCraft(int id)
    {
        int idPos;
        if (id == 0)
        {
            idPos = 0;
        }
        else
        {
            idPos = id + 2;
        }
        for (int i = 0; i < allItemCraft.Length; i++)
        {
            if (allItemCraft[i].typeItem == idPos)
            {
                allItemCraft[i].gameObject.SetActive(true);
            }
            else
            {
                allItemCraft[i].gameObject.SetActive(false);
            }

        }
    }


    /// <summary>
    /// Toggles one colour group together with the icon in its button. The layout is then rebuilt so
    /// the scroll content resizes.
    /// </summary>
    public void OnclickCategoryColourItem(int id)
    {
        bgCraft.SetActive(false);
        selectItemCraft.SetActive(false);
        if (isHaveColourItem[id])
        {
            iconInBtn[id].SetActive(false);
            isHaveColourItem[id] = false;
            posCategoryColourItem[id].gameObject.SetActive(false);
        }
        else
        {
            iconInBtn[id].SetActive(true);
            isHaveColourItem[id] = true;
            posCategoryColourItem[id].gameObject.SetActive(true);
        }
        CheckChildSizeFitter();
    }
    /// <summary>
    /// Shows panel id and hides that panel's own button, and does the reverse for every other
    /// index. systemAllInfoCraftAndItem and btnCraftAndItem must be parallel arrays.
    /// </summary>
    public void OnclickBtnItemAndInfo(int id)
    {
        for (int i = 0; i < systemAllInfoCraftAndItem.Length; i++)
        {
            if (i == id)
            {
                systemAllInfoCraftAndItem[i].SetActive(true);
                btnCraftAndItem[i].SetActive(false);
            }
            else
            {
                systemAllInfoCraftAndItem[i].SetActive(false);
                btnCraftAndItem[i].SetActive(true);
            }
        }
    }

    void CheckChildSizeFitter()
    {
        // Rebuilds the layout in the same frame, so the ContentSizeFitter size is correct right
        // after children are toggled.
        LayoutRebuilder.ForceRebuildLayoutImmediate(_content.GetComponent<RectTransform>());
    }

    /// <summary>
    /// Entry point when a recipe is tapped. The same sprite from "ImageItem/" + nameImage fills the
    /// preview and the image used in the receive animation. SetMaterialCraft must run here because
    /// later crafting reads the lists it fills.
    /// </summary>
    public void SetItemCraft(ItemController _items, GameObject _obj)
    {
        _itemC = _items;       
        bgCraft.SetActive(true);
        selectItemCraft.SetActive(true);
        // Reparents the selection marker under the tapped item so it follows that item. Scale and
        // position are then reset in local space.
        selectItemCraft.transform.SetParent(_obj.transform);
        selectItemCraft.transform.localScale = Vector3.one;
        selectItemCraft.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 5);

        Sprite SpriteItem = Resources.Load<Sprite>("ImageItem/" + _itemC.nameImage);
        ImageItemCraft.sprite = SpriteItem;
        ImageItemCraft.SetNativeSize();

        ImageBonusItemReceive.sprite = SpriteItem;
        ImageBonusItemReceive.SetNativeSize();
        SetMaterialCraft();
        SetTypeMaterial();
        SetInfoItem();
        OnclickBtnItemAndInfo(0);
    }

    /// <summary>
    /// Type 0 items hide the set-bonus block, and every other type shows it and fills it from the
    /// item's levelID.
    /// </summary>
    void SetInfoItem()
    {
        if (_itemC.type == 0)
        {
            StSet.SetActive(false);
        }
        else
        {
            StSet.SetActive(true);
            SetCSSet();
        }
        SetTextOther();
        SetTextSub();
        SetState();
    }
    void SetCSSet()
    {
        for (int i = 0; i < CsSet.Length; i++)
        {
            // The icon id from GameManager.idCsSet[levelID][i] is used twice: directly as the
            // sprite index, and through IndexCSSet to choose the DesSpecial name. Each row reads
            // "+ value Name [2/6]", "[4/6]" and so on.
            CsSet[i].sprite = SpriteIconCs[GameManager.idCsSet[_itemC.levelID][i]];
            CsSet[i].SetNativeSize();
            textCsSet[i].text = "+ " + GameManager.CsSetItem[_itemC.levelID][i].ToString()+" " + I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[IndexCSSet[GameManager.idCsSet[_itemC.levelID][i]]]) + "  <color=white>"+ stringAfterSet[i] + "</color>";
        }
      
    }
    /// <summary>
    /// Types 3 and above use set-wide keys built from levelID + 1, such as "InfoItem/Set1_Name" for
    /// levelID 0. Lower types add the hero number heroID + 1 to the key.
    /// </summary>
    void SetTextOther()
    {
        if (_itemC.type >= 3)
        {
            textDes.text = I2.Loc.ScriptLocalization.Get("InfoItem/Set" + (_itemC.levelID + 1) + "_" + GameManager.nameItemType[_itemC.type]);
            nameItem.text = I2.Loc.ScriptLocalization.Get("InfoItem/Set" + (_itemC.levelID + 1) + "_Name");
        }
        else
        {
            textDes.text = I2.Loc.ScriptLocalization.Get("InfoItem/" + GameManager.nameItemType[_itemC.type] + "_" + _itemC.levelID + "_des_" + (_itemC.heroID + 1));
            nameItem.text = I2.Loc.ScriptLocalization.Get("InfoItem/" + GameManager.nameItemType[_itemC.type] + "_" + _itemC.levelID + "_name_" + (_itemC.heroID + 1));

        }
    }
    /// <summary>
    /// Shows one row per sub-stat listed for the item's type and hides rows beyond that. For
    /// example, type 1 lists only sub 0, so a single Damage row is shown.
    /// </summary>
    void SetTextSub()
    {
        for (int i = 0; i < CSSub.Length; i++)
        {
            if (i < SubFollowType[_itemC.type].Length)
            {
                CSSub[i].gameObject.SetActive(true);
                CSSub[i].sprite = SpriteIconCs[idIconSub[SubFollowType[_itemC.type][i]]];
                CSSub[i].SetNativeSize();
                SetCSSub(textSubStat[i], SubFollowType[_itemC.type][i]);
            }
            else
            {
                CSSub[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Maps a sub-stat id to a DesSpecial name and the matching preformatted string on _itemC. Ids
    /// 3, 6 and 7 map to DesSpecial entries 15, 7 and 3. An id with no case leaves the text
    /// unchanged.
    /// </summary>
    void SetCSSub(Text _text,int idSub)
    {
        switch (idSub)
        {
            case 0:
                _text.text = I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[0]) + "(" + _itemC.stringsubATK + ")";
                break;
            case 1:
                _text.text = I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[1]) + " (" + _itemC.stringsubHP + ")";
                break;
            case 2:
                _text.text = I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[2]  ) + " (" + _itemC.stringsubArmor + ")";
                break;
            case 3:
                _text.text = I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[15]) + " (" + _itemC.stringsubAtkSpeed + ")";
                break;
            case 4:
                _text.text = I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[4]) + " (" + _itemC.stringsubSpeed + ")";
                break;
            case 5:
                _text.text = I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[5]) + " (" + _itemC.stringsubAntiMagic + ")";
                break;
            case 6:
                _text.text = I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[7]) + " (" + _itemC.stringsubDodge + ")";
                break;
            case 7:
                _text.text = I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[3]) + " (" + _itemC.stringsubCrit + ")";
                break;
        }

    }

    /// <summary>
    /// Picks the main-stat ids shown in CS1 and CS2 for each type, and for type 0 the second stat
    /// depends on heroID. Type 1 only hides CS2. Type 2 and unlisted types change neither slot, so
    /// they keep the previous item's values.
    /// </summary>
    void SetState()
    {
        switch (_itemC.type)
        {
            case 0:
                SetSpriteCS1(0);
                if (_itemC.heroID == 0)
                {
                    SetSpriteCS2(3);
                }
                else if (_itemC.heroID == 1)
                {
                    SetSpriteCS2(6);
                }
                else if (_itemC.heroID == 2)
                {
                    SetSpriteCS2(1);
                }
                else
                {
                    SetSpriteCS2(4);
                }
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
    /// The stat id serves as both the SpriteIconCs index and the StatMainOne case.
    /// </summary>
    void SetSpriteCS1(int _CS)
    {
        CS1.sprite = SpriteIconCs[_CS];
        CS1.SetNativeSize();
        StatMainOne(_CS, textCs1);
    }
    void SetSpriteCS2(int _CS2)
    {
        // Reactivates CS2 because a type 1 item may have hidden it.
        CS2.gameObject.SetActive(true);
        CS2.sprite = SpriteIconCs[_CS2];
        CS2.SetNativeSize();
        StatMainOne(_CS2, textCs2);
    }
    /// <summary>
    /// Writes "+ value Name" for a main-stat id. The (int) cast truncates the value, so an ATK of
    /// 12.7 shows "+ 12". Id 9 adds "%" for CritDamage, and there is no case for 8.
    /// </summary>
    void StatMainOne(int _stat, Text textCs)
    {
        switch (_stat)
        {
            case 0:
                textCs.text = "+ " +(int)_itemC.ATK+" "+I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[0]);
                break;
            case 1:
                textCs.text = "+ " + (int)_itemC.HP + " " + I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[1]);                
                break;
            case 2:
                textCs.text = "+ " + (int)_itemC.Speed + " " + I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[4]);
                break;
            case 3:
                textCs.text = "+ " + (int)_itemC.Crit + " " + I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[3]);
                break;
            case 4:
                textCs.text = "+ " + (int)_itemC.Armor + " " + I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[2]);                
                break;
            case 5:
                textCs.text = "+ " + (int)_itemC.AntiMagic + " " + I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[5]);                
                break;
            case 6:
                textCs.text = "+ " + (int)_itemC.AtkSpeed + " " + I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[15]);                
                break;
            case 7:
                textCs.text = "+ " + (int)_itemC.Dodge + " " + I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[7]);             
                break;
            case 9:
                textCs.text = "+ " + (int)_itemC.CritDamage + "% " + I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[12]);
                break;
        }
    }
    /// <summary>
    /// Shows only the typeMaterial entry whose index equals the item's colour and hides all the
    /// others.
    /// </summary>
    void SetTypeMaterial()
    {
        for (int i = 0; i < typeMaterial.Length; i++)
        {
            if (i == _itemC.colour)
            {
                typeMaterial[i].SetActive(true);
            }
            else
            {
                typeMaterial[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Parses the underscore-separated idMaterial and numberMaterial strings and keeps the positive
    /// values, so "3_0_5" gives [3, 5]. int.Parse throws on any non-numeric part. Each filled slot
    /// loads sprite "Material{id-1}" and shows owned/required, white when enough is owned and red
    /// otherwise. For example, owning 4 of a material that needs 2 shows "4/2" in white. Unused
    /// slots get the empty border.
    /// </summary>
    public void SetMaterialCraft()
    {        
        ListMat.Clear();
        ListNumberMat.Clear();

        string[] stringMat = _itemC.idMaterial.Split('_');
        for (int i = 0; i < stringMat.Length; i++)
        {
            if (int.Parse(stringMat[i]) > 0)
            {
                ListMat.Add(int.Parse(stringMat[i]));
            }
        }
        string[] stringMatNumber = _itemC.numberMaterial.Split('_');

        for (int i = 0; i < stringMatNumber.Length; i++)
        {
            if (int.Parse(stringMatNumber[i]) > 0)
            {
                ListNumberMat.Add(int.Parse(stringMatNumber[i]));
            }
        }
        

        for (int i = 0; i < MaterialCondition.Length; i++)
        {
            if (i < ListMat.Count)
            {
                _borderMaterial[i].sprite = spriteBorderMaterial[0];               
                MaterialCondition[i].gameObject.SetActive(true);
                SetImageMaterial(MaterialCondition[i], ListMat[i] - 1);              
                if (GameManager.NumberMaterial[ListMat[i] - 1] >= ListNumberMat[i])
                {
                    textNumberMaterial[i].text = "<color=white>" + GameManager.NumberMaterial[ListMat[i] - 1] + "</color>/" + ListNumberMat[i];
                }
                else
                {
                    textNumberMaterial[i].text = "<color=red>" + GameManager.NumberMaterial[ListMat[i] - 1] + "</color>/" + ListNumberMat[i];
                }
            }
            else
            {
                _borderMaterial[i].sprite = spriteBorderMaterial[1];                
                MaterialCondition[i].gameObject.SetActive(false);
                textNumberMaterial[i].text = string.Empty;
            }
        }

        // The colour material takes the slot right after the regular ones, so ListMat.Count must
        // be smaller than MaterialCondition.Length. Its sprite index is colour + 999, and colour 1
        // loads "Material1000".
        if (_itemC.colour > 0)
        {
            _borderMaterial[ListMat.Count].sprite = spriteBorderMaterial[0];
            MaterialCondition[ListMat.Count].gameObject.SetActive(true);
            SetImageMaterial(MaterialCondition[ListMat.Count], _itemC.colour + 999);
            if (GameManager.MaterialCondition[_itemC.colour - 1] >= numberSoulLamp[_itemC.type])
            {
                textNumberMaterial[ListMat.Count].text = "<color=white>" + GameManager.MaterialCondition[_itemC.colour - 1] + "</color>/" + numberSoulLamp[_itemC.type];
            }
            else
            {
                textNumberMaterial[ListMat.Count].text = "<color=red>" + GameManager.MaterialCondition[_itemC.colour - 1] + "</color>/" + numberSoulLamp[_itemC.type];
            }
        }

            priceCraft.text =_itemC.priceCraft.ToString();
    }

    /// <summary>
    /// Covers the panel while the craft animation runs.
    /// </summary>
    public GameObject bgMoCraft;
    /// <summary>
    /// Blocks repeat crafts until HideItem clears it at the end of the animation chain.
    /// </summary>
    bool isCraft;
    /// <summary>
    /// Counts bag entries whose isUse is -1 and requires that count to be below totalSlotBag. It
    /// then checks coins against priceCraft and materials through checkCraft. Each failure shows a
    /// different notice id and nothing is spent.
    /// </summary>
    public void OnclickCraft()
    {
        if (!isCraft)
        {
            int countItem = 0;
            for (int i = 0; i < DataController.ItemBags.Count; i++)
            {
                if (DataController.ItemBags[i].isUse == -1)
                {
                    countItem += 1;
                }
            }
            if (countItem < GameManager.totalSlotBag)
            {
                if (GameManager.totalCoin >= _itemC.priceCraft)
                {
                    if (checkCraft())
                    {
                        isCraft = true;
                        bgMoCraft.SetActive(true);
                        CraftItem();
                    }
                    else
                    {
                        _systemCraftAndUpgrade.ShowNotifice(16);
                    }
                }
                else
                {
                    _systemCraftAndUpgrade.ShowNotifice(6);
                }
            }
            else
            {
                _systemCraftAndUpgrade.ShowNotifice(14);
            }
        }
    }

    /// <summary>
    /// Removes the coins, every listed material and the colour material. AddItemToList must run
    /// before SetMaterialCraft, and the rerun of SetMaterialCraft refreshes the owned counts after
    /// the deduction.
    /// </summary>
    void CraftItem()
    {
        GameManager.totalCoin -= _itemC.priceCraft;
        for (int i = 0; i < ListMat.Count; i++)
        {
            GameManager.NumberMaterial[ListMat[i] - 1] -= ListNumberMat[i];
        }
        if (_itemC.colour > 0)
        {
            GameManager.MaterialCondition[_itemC.colour - 1] -= numberSoulLamp[_itemC.type];
        }
        AddItemToList();
        SetMaterialCraft();
        InstanceParticleBullet();        
    }
    GameObject bulletPar;
    /// <summary>
    /// Holds the two path points: a random control point above the button, then the item preview.
    /// </summary>
    Vector3[] pointItemCraft = new Vector3[2];
    /// <summary>
    /// The integer Random.Range excludes its maximum, so the control point lands -100..99 across
    /// and 100..199 above the button. The particle follows a Catmull-Rom curve through both points
    /// over 1.5 s, then DestroyBullet runs.
    /// </summary>
    void InstanceParticleBullet()
    {
        bulletPar = Instantiate(bulletParticle) as GameObject;
        bulletPar.transform.SetParent(this.transform);
        bulletPar.transform.position = BtnCraft.position;
        bulletPar.transform.localScale = Vector3.one;
        pointItemCraft[1] = ImageItemCraft.transform.position;
        pointItemCraft[0] = BtnCraft.position + new Vector3(Random.Range(-100, 100), Random.Range(100, 200), 0);
        bulletPar.transform.DOPath(pointItemCraft, 1.5f, PathType.CatmullRom, PathMode.TopDown2D,10).OnComplete(DestroyBullet).SetEase(Ease.Linear);

    }

    void DestroyBullet()
    {
        if (bulletPar != null)
        {
            Destroy(bulletPar);
        }
        // Plays the success sound as the particle arrives, then starts the receive animation.
        DarkTonic.MasterAudio.MasterAudio.PlaySound("UISFX", 1f, null, 0f, "enhanceSuccess");
        ShowItemReceive();
    }
    void ShowItemReceive()
    {
        BonusItemReceive.transform.position = ImageItemCraft.transform.position;
        BonusItemReceive.SetActive(true);
        // Starts at the preview image and moves to the fixed anchored position (163, 73) while
        // scaling to 1.2 over 2 s. Completing the move starts the hide step.
        BonusItemReceive.GetComponent<RectTransform>().DOAnchorPos(new Vector2(163,73), 2, false).OnComplete(HideBonusItemReceive).SetEase(Ease.Linear);
        BonusItemReceive.transform.DOScale(1.2f, 2).SetEase(Ease.Linear);
    }
    void HideBonusItemReceive()
    {
        // The name given to Invoke must match the HideItem method.
        Invoke("HideItem", 1);
    }
    /// <summary>
    /// Last step of the chain. It shows the reward notice and clears isCraft and the overlay, so
    /// crafting is possible again.
    /// </summary>
    void HideItem()
    {
        ShowNotificeReward();
        BonusItemReceive.SetActive(false);
        isCraft = false;
        bgMoCraft.SetActive(false);

    }
    /// <summary>
    /// Reads and writes the "_Glow" float on the preview image's material.
    /// </summary>
    float GlowValue
    {
        get
        {
            return ImageItemCraft.material.GetFloat("_Glow");
        }
        set
        {
            ImageItemCraft.material.SetFloat("_Glow", value);
        }
    }

    bool checkCraft()
    {
        // This local isCraft is separate from the field, so it does not affect the crafting guard.
        // The method returns false when any regular material or the colour material falls short of
        // its requirement.
        bool isCraft = true;
        for (int i = 0; i < ListMat.Count; i++)
        {
            if (GameManager.NumberMaterial[ListMat[i]-1] < ListNumberMat[i])
            {
                isCraft = false;
                break;
            }
        }

        if (_itemC.colour > 0)
        {
            if (GameManager.MaterialCondition[_itemC.colour-1] < numberSoulLamp[_itemC.type])
            {
                isCraft = false;
            }
        }
        return isCraft;
    }

    void AddItemToList()
    {
        // RandomStatItem fills _SetIt's stat fields for this recipe, and they are copied into the
        // new item. The item's id comes from GameManager.countList and its bag index from the
        // current ItemBags.Count, read before the Add call. countList then increments so the next
        // item gets a new id.
        _SetIt.RandomStatItem(_itemC);
        ItemController addItem = ItemController.Create(GameManager.countList, _itemC.type, _itemC.levelID, _itemC.colour, _itemC.heroID, 0, _itemC.requied, -1, DataController.ItemBags.Count, _itemC.nameImage,_SetIt.HP, _SetIt.ATK, _SetIt.Armor, _SetIt.AntiMagic, _SetIt.Speed, _SetIt.AtkSpeed, _SetIt.Dodge, _SetIt.Crit, _SetIt.CritDamage, _SetIt.subHP, _SetIt.subATK, _SetIt.subArmor, _SetIt.subAntiMagic, _SetIt.subSpeed, _SetIt.subAtkSpeed, _SetIt.subDodge, _SetIt.subCrit, "0", "0", "0", "0", "0", "0", "0", "0", _itemC.priceUp, _itemC.priceUpGem, _itemC.priceSell, _SetIt.idSubStat, _SetIt.idSubStat2, _SetIt.idSpecial, _SetIt.percentSpecial,"0", "0", 0, 0);
        DataController.ItemBags.Add(addItem);
        GameManager.countList += 1;
    }
    /// <summary>
    /// The slot order matches SetMaterialCraft. Indexes below ListMat.Count show info for regular
    /// material type 0 with id - 1, and the next index shows colour material type 2 with colour -
    /// 1.
    /// </summary>
    public void OnlickShowInfo(int idPos)
    {
        if(idPos < ListMat.Count)
        {
            _systemCraftAndUpgrade.ShowInfoMateral(0, ListMat[idPos]-1);
        }
        else
        {
            _systemCraftAndUpgrade.ShowInfoMateral(2, _itemC.colour - 1);
        }
    }

    void SetImageMaterial(Image ImageItem, int _typeMat)
    {
        // Loads the sprite from Resources, and SetNativeSize then sizes the image to it.
        Sprite SpriteItem = Resources.Load<Sprite>("ImageMaterial/Material" + _typeMat);
        ImageItem.sprite = SpriteItem;
        ImageItem.SetNativeSize();
    }

    void ShowNotificeReward()
    {
       // Instantiates the "NotificeReward" prefab from Resources and passes reward code 4 with the
       // item's colour and image. The notice is handed to the parent system to be placed in the
       // scene.
       GameObject notifice = Instantiate(Resources.Load("NotificeReward")) as GameObject;
        notifice.GetComponent<NotificeReward>().SetReward(4, _itemC.colour, 0, 0,_itemC.nameImage);
        _systemCraftAndUpgrade.SetChild(notifice);
    }
}
