/*
 * Fills an item detail panel from a picked inventory item and animates the panel in and out.
 * SetInfomationItem is the entry point: it stores the picked item, looks up the matching base item
 * from DataController, then runs the level, image, text, material, stat, button and price steps,
 * which all read those two fields. The item's type decides which blocks appear: types 1 and 2 hide
 * the normal attributes and set bonus, type 0 shows attributes without a set, and other types also
 * count the hero's equipped set pieces. OnEnable and OnclickClose tween the board's vertical scale
 * and hand closing back to the inventory.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using I2.Loc;

public class DetailItemController : MonoBehaviour
{
    public Text textSpecial;
    public Text textSubStat;
    public Text textSubStat2;
    public Text textLevelRequiedInfo;
    public Text textCs1;
    public Text textCs2;
    public Text textDes;
    public Text nameItem;
    public Text nameItemEnhance;
    public Text textlevel;
    public Text[] textCsSet;
    public Text textSell;
    public Text textPriceUpgrade;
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
    public GameObject allBtnNotEquip;
    public GameObject allBtnEquip;
    public GameObject btnUpgrade;
    public GameObject StSet;
    public GameObject NormalAttribute;
    public GameObject[] typeMaterial;
    public GameObject board;
    public GameObject all;
    public GameObject bgMaterial;

    /// <summary>
    /// Base item returned by DataController for the picked item's type, level, colour and hero;
    /// stat lines show its values, plus the picked item's gain over it once enhanced.
    /// </summary>
    [SerializeField] private ItemController _itemBase;
    [SerializeField] private ItemController _ItemPick;

    /// <summary>
    /// Stat names appended to "UIText/txt_" to build localization keys, e.g. index 0 gives
    /// "UIText/txt_Damage"; indexed directly by idSpecial and through IndexCSSet.
    /// </summary>
    private string[] DesSpecial = new string[]{"Damage","HP","Armor","CritRate","Speed","ResistMagic","Pene","Evasion" , "DamageSkill", "Exp", "Gold","CDSkill","CritDamage","EffectResist","BackStab","AttackSpeed"};

    public Sprite[] SpriteIconCs;
    public Sprite[] spriteMaterial;
    /// <summary>
    /// Maps an icon id (index into SpriteIconCs) to a DesSpecial index, e.g. icon 2 gives 4
    /// ("Speed") and icon 6 gives 15 ("AttackSpeed"), matching the icon ids StatMainOne switches
    /// on.
    /// </summary>
    private int[] IndexCSSet = new int[]{0,1,4,3,2,5,15,7};
    /// <summary>
    /// Maps a sub-stat id, as used by SetSubStat, to an icon id, e.g. sub-stat 3 (attack speed)
    /// gives icon 6, the attack speed icon in StatMainOne.
    /// </summary>
    private int[] idIconSub = new int[]{0,1,4,6,2,5,7,3};
    /// <summary>
    /// Sell price per colour row, indexed by enhance level; rows hold 11, 13 and 16 entries, one
    /// more than lvMax 10, 12 and 15, so an item at its max level still has a price.
    /// </summary>
    private int[][] priceSellAll = new int[][]{
        new int[]{5,6,7,9,10,12,15,18,21,26,31},
        new int[]{10,12,14,17,21,25,30,36,43,51,62,90,122},
        new int[]{34,59,84,101,126,145,169,191,224,266,331,376,402,454,511,600}
    };

    /// <summary>
    /// Piece-count labels for the set bonus rows: row i is lit once 2 × (i + 1) pieces are worn,
    /// and CsSet may hold at most three entries since SetCSSet indexes this array by row.
    /// </summary>
    public int priceSell;    private string[] stringAfterSet = new string[]{"[2/6]","[4/6]","[6/6]"
	};
    public int typeClick;
    public int priceUpgradeCoin;
    public int priceUpgradeGem;
    public int percentCoin;
    public int percentGem;
    public int lvMax;
    public ScrollRect _Scroll;
    public SystemInventoryController _Inventory;
    /// <summary>
    /// Number of matching set pieces worn by the current hero, written by checkSetItem and read by
    /// SetCSSet.
    /// </summary>
    private int countSet;
    
    void Start()
    {
        // Set once, since the upgrade notice does not depend on the item shown.
        TextNotiUpgrade.text = ScriptLocalization.Get("UIText/txt_noti_UpgradeIncreaseRate");
    }

    /// <summary>
    /// Hides the content and grows the board from 30% to full height in 0.2 s; content reappears
    /// only in CompleteScale so it is not drawn while the board is squashed.
    /// </summary>
    private void OnEnable() {
        all.SetActive(false);
        board.transform.localScale = new Vector3(1,0.3f,1);
        board.transform.DOScaleY(1,0.2f).SetEase(Ease.Linear).OnComplete(CompleteScale);
        // Resets the scroll view to the top each time the panel opens.
        _Scroll.verticalNormalizedPosition = 1f;
    }

    private void CompleteScale(){
        all.SetActive(true);
    }
    private void CompleteScale2(){
        // Runs after the close tween so the inventory clears its selection only once the board has
        // shrunk.
        _Inventory.HideSelectEquip();
    }

    /// <summary>
    /// Mirror of OnEnable: hides content at once, then shrinks the board back to 30% before handing
    /// control back to the inventory.
    /// </summary>
    public void OnclickClose(){
        all.SetActive(false);
        board.transform.DOScaleY(0.3f,0.2f).SetEase(Ease.Linear).OnComplete(CompleteScale2);
    }

    /// <summary>
    /// Entry point: _typeClick 0 shows the buttons for an unequipped item, any other value the
    /// equipped buttons. _ItemPick and _itemBase must be set first because every later step reads
    /// them.
    /// </summary>
    public void SetInfomationItem(ItemController ItemPick,int _typeClick){
        _ItemPick = ItemPick;
        _itemBase = DataController.GetInfoItemBytype(_ItemPick.type,_ItemPick.levelID,_ItemPick.colour,_ItemPick.heroID);
        typeClick = _typeClick;
        // Must run before SetPriceUpgradeAndSell, which compares the enhance level against lvMax.
        SetLevel();
        SetImage();
        SetTextOther();
        SetTypeMaterial();
        if(_ItemPick.type == 1){
            StSet.SetActive(false);
            NormalAttribute.SetActive(false);
            // Type 1 replaces the normal stats with two localized add/minus lines.
            SetTextSpecialRedItem();
        }else if(_ItemPick.type == 2){
            StSet.SetActive(false);
            NormalAttribute.SetActive(false);
            textSpecial.gameObject.SetActive(false);
        }else{
            SetTextSpecial();
            SetState();
            if(_ItemPick.type == 0){
                StSet.SetActive(false);
            }else{
                StSet.SetActive(true);
                // Counts worn pieces before SetCSSet decides which bonus rows are lit.
                checkSetItem();
                SetCSSet();
            }
            NormalAttribute.SetActive(true);
        }
        SetBtn();
        SetPriceUpgradeAndSell();
    }
    
    /// <summary>
    /// Max enhance level by colour: 0 gives 10, 1 gives 12, 2 gives 15; other colours leave lvMax
    /// unchanged.
    /// </summary>
    private void SetLevel(){
        switch (_ItemPick.colour)
            {
                case 0:
                    lvMax = 10;
                    break;
                case 1:
                    lvMax = 12;
                    break;
                case 2:
                    lvMax = 15;
                    break;
            }
    }
    //Set Icon material
    private void SetTypeMaterial(){
        // Only the material icon whose index equals the item colour stays active.
        for(int i=0;i< typeMaterial.Length;i++){
            if(i == _ItemPick.colour){
                typeMaterial[i].SetActive(true);
            }
            else{
                typeMaterial[i].SetActive(false);
            }
        }
    }
    private void checkSetItem(){
        countSet = 0;
            for(int i = 0; i < DataController.ItemBags.Count;i++){
                // An item counts when its isUse equals the current hero id, its type is above 2
                // and its levelID matches, e.g. four such items give countSet 4.
                if(DataController.ItemBags[i].isUse == _Inventory.idHr && DataController.ItemBags[i].type > 2 && DataController.ItemBags[i].levelID == _ItemPick.levelID){
                    countSet = countSet + 1;
                }
            }
    }
    
    private void SetCSSet(){
        for(int i=0;i< CsSet.Length;i++){
            CsSet[i].sprite = SpriteIconCs[GameManager.idCsSet[_ItemPick.levelID][i]];
            CsSet[i].SetNativeSize();
            // Integer halving sets how many rows are bright: 5 pieces give 2, so rows 0 and 1 show
            // full white and row 2 stays at 20% alpha.
            if( i < countSet/2){    
                textCsSet[i].color = new Color(1,1,1,1);
            }else{  
                textCsSet[i].color = new Color(1,1,1,0.2f);
            }
            // Builds e.g. "+ 30 Speed  [4/6]": the bonus value, the stat name found through the
            // icon id and IndexCSSet, then the piece-count label.
            textCsSet[i].text = "+ " + GameManager.CsSetItem[_ItemPick.levelID][i].ToString()+" "+ ScriptLocalization.Get("UIText/txt_"+DesSpecial[IndexCSSet[GameManager.idCsSet[_ItemPick.levelID][i]]]) + "  <color=white>"+stringAfterSet[i]+"</color>";
        }
    }

    private void SetImage(){
      Sprite _sprite = Resources.Load<Sprite>("ImageItem/" + _ItemPick.nameImage);
        imageItem.sprite = _sprite;
        imageItem.SetNativeSize();
        imageItemEnhance.sprite = _sprite;
        imageItemEnhance.SetNativeSize();
        // Colour is offset by one into the inventory's background and frame sprite arrays, so
        // colour 0 uses entry 1.
        ImageBgItem.sprite = _Inventory.spriteBgItemEquip[_ItemPick.colour + 1];
        ImageBgItem.SetNativeSize();
        ImageFrameItem.sprite = _Inventory.spiteFrameItemEquip[_ItemPick.colour + 1];
        ImageFrameItem.SetNativeSize();
    }
    private void SetTextOther(){
        if(_ItemPick.type >= 3){
            // Set items use keys such as "InfoItem/Set1_Name" for levelID 0, and the displayed
            // name gets " +3" when enhanced to level 3.
            textDes.text = ScriptLocalization.Get("InfoItem/Set" + (_ItemPick.levelID + 1) + "_" + GameManager.nameItemType[_ItemPick.type] );
            nameItem.text = ScriptLocalization.Get("InfoItem/Set" + (_ItemPick.levelID + 1) + "_Name") + (_ItemPick.levelItem != 0 ? " +" + _ItemPick.levelItem : string.Empty);
            nameItemEnhance.text = ScriptLocalization.Get("InfoItem/Set" + (_ItemPick.levelID + 1) + "_Name");
        }
        else if(_ItemPick.type == 1){
            textDes.text = ScriptLocalization.Get("InfoItem/"+ GameManager.nameItemType[_ItemPick.type] +"_Des_"+_ItemPick.levelID);
            nameItem.text = ScriptLocalization.Get("InfoItem/"+ GameManager.nameItemType[_ItemPick.type] +"_Name_"+_ItemPick.levelID);
        }
        else{
            textDes.text = ScriptLocalization.Get("InfoItem/" + GameManager.nameItemType[_ItemPick.type] +"_"+_ItemPick.levelID+"_des_"+(_ItemPick.heroID+1));
            nameItem.text = ScriptLocalization.Get("InfoItem/" + GameManager.nameItemType[_ItemPick.type] +"_"+_ItemPick.levelID+"_name_"+(_ItemPick.heroID+1)) + (_ItemPick.levelItem != 0 ? " +" + _ItemPick.levelItem : string.Empty);
            nameItemEnhance.text = ScriptLocalization.Get("InfoItem/" + GameManager.nameItemType[_ItemPick.type] +"_"+_ItemPick.levelID+"_name_"+(_ItemPick.heroID+1));
        }
        // Shows the requirement in red when it exceeds the current hero's level, white otherwise.
        if(_ItemPick.requied > GameManager.levelHero[_Inventory.idHr]){
            textLevelRequiedInfo.color = new Color(1,0,0,1);
        }else{
            textLevelRequiedInfo.color = new Color(1,1,1,1);
        }
        
        textLevelRequiedInfo.text = ScriptLocalization.Get("UIText/txt_Required") + " : Lv." + _ItemPick.requied;
        
        //enhance
        if(_ItemPick.levelItem > 0){
            textLevelEnhance.text = "+"+_ItemPick.levelItem;
            textlevel.gameObject.SetActive(true);
            textlevel.text = _ItemPick.levelItem.ToString();
        }else{
            textLevelEnhance.text = string.Empty;;
            textlevel.gameObject.SetActive(false);
        }
    }

    
    private void SetBtn(){
        if(typeClick == 0){
            allBtnNotEquip.SetActive(true);
            allBtnEquip.SetActive(false);
        }
        else{
            allBtnNotEquip.SetActive(false);
            allBtnEquip.SetActive(true);
        }
        if(_ItemPick.type == 1 || _ItemPick.type == 2){
            btnUpgrade.SetActive(false);
        }else{
            btnUpgrade.SetActive(true);
        }
    }

   private void SetTextSpecial(){
        // Special ids 11 (CDSkill) and 13 (EffectResist) are shown with a minus sign, every other
        // id with a plus, e.g. "+5% Damage".
        if(_ItemPick.idSpecial != 11 && _ItemPick.idSpecial != 13)
            textSpecial.text = "+"+_ItemPick.percentSpecial+"% " + ScriptLocalization.Get("UIText/txt_"+DesSpecial[_ItemPick.idSpecial]);
        else
            textSpecial.text = "-"+_ItemPick.percentSpecial+"% " + ScriptLocalization.Get("UIText/txt_"+DesSpecial[_ItemPick.idSpecial]);
        CSSub.sprite = SpriteIconCs[idIconSub[_ItemPick.idSubStat]];
        CSSub.SetNativeSize();
        
        SetSubStat(_ItemPick.idSubStat,textSubStat);
        // Only colour 2 shows the special line and a second sub-stat; other colours hide both.
        if(_ItemPick.colour == 2){
            textSpecial.gameObject.SetActive(true);
            CSSub2.gameObject.SetActive(true);
            CSSub2.sprite = SpriteIconCs[idIconSub[_ItemPick.idSubStat2]];
            CSSub2.SetNativeSize();
            SetSubStat(_ItemPick.idSubStat2,textSubStat2);
        }else{
            textSpecial.gameObject.SetActive(false);
            CSSub2.gameObject.SetActive(false);
        }
   } 

   private void SetTextSpecialRedItem(){
        textSpecial.gameObject.SetActive(true);
        // Two localized lines for this levelID, the second wrapped in red rich-text color tags.
        textSpecial.text = ScriptLocalization.Get("UIText/txt_ItemRed_Add_"+_ItemPick.levelID) + "\n" +"<color=red>" + ScriptLocalization.Get("UIText/txt_ItemRed_Minus_"+_ItemPick.levelID) + "</color>";
   }

   /// <summary>
   /// Writes a sub-stat line from the picked item's own sub value; sub-stat ids 0 to 7 map to the
   /// DesSpecial names used in each case, and other ids leave the text unchanged.
   /// </summary>
   private void SetSubStat(int _idSub,Text textSub){
            switch (_idSub){
                case 0:
                    textSub.text = "+ " + _ItemPick.subATK + " " + ScriptLocalization.Get("UIText/txt_"+DesSpecial[0]);
                    break;
                case 1:
                    textSub.text = "+ " + _ItemPick.subHP + " " + ScriptLocalization.Get("UIText/txt_"+DesSpecial[1]);
                    break;
                case 2:
                    textSub.text = "+ " + _ItemPick.subArmor + " " + ScriptLocalization.Get("UIText/txt_"+DesSpecial[2]);
                    break;
                case 3:
                    textSub.text = "+ " + _ItemPick.subAtkSpeed + " " + ScriptLocalization.Get("UIText/txt_"+DesSpecial[15]);
                    break;
                case 4:
                    textSub.text = "+ " + _ItemPick.subSpeed + " " + ScriptLocalization.Get("UIText/txt_"+DesSpecial[4]);
                    break;
                case 5:
                    textSub.text =  "+ " + _ItemPick.subAntiMagic + " " + ScriptLocalization.Get("UIText/txt_"+DesSpecial[5]);
                    break;
                case 6:
                    textSub.text = "+ " + _ItemPick.subDodge  + " " + ScriptLocalization.Get("UIText/txt_"+DesSpecial[7]);
                    break;
                case 7:
                    textSub.text = "+ " + _ItemPick.subCrit + " " + ScriptLocalization.Get("UIText/txt_"+DesSpecial[3]);
                    break;
            }
        }

    /// <summary>
    /// Chooses the two main-stat icon ids by item type; for type 0 the second stat depends on
    /// heroID, e.g. hero 1 gets icon 6, attack speed.
    /// </summary>
    private void SetState(){
        switch (_ItemPick.type)
        {
            case 0:
                SetSpriteCS1(0);
                if(_ItemPick.heroID == 0){
                    SetSpriteCS2(3);
                }else if(_ItemPick.heroID == 1){
                    SetSpriteCS2(6);
                }else if(_ItemPick.heroID == 2){
                    SetSpriteCS2(1);
                }else{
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

        private void SetSpriteCS1(int _CS){
        CS1.sprite = SpriteIconCs[_CS];
        CS1.SetNativeSize();
        // Unenhanced items show only the base value; enhanced ones also show the gain over the
        // base.
        if(_ItemPick.levelItem <= 0){
            StatMainOne(_CS,textCs1);
        }else{
            StatMainMoreOne(_CS,textCs1);
        }
    }

        private void SetSpriteCS2(int _CS2){
        CS2.gameObject.SetActive(true);
        CS2.sprite = SpriteIconCs[_CS2];
        CS2.SetNativeSize();
        if(_ItemPick.levelItem <= 0){
            StatMainOne(_CS2,textCs2);
        }else{
            StatMainMoreOne(_CS2,textCs2);
        }
    }

    
    /// <summary>
    /// Base values are truncated to int, e.g. 40.9 ATK shows "+ 40 Damage"; ids without a case
    /// leave the text unchanged.
    /// </summary>
    private void StatMainOne(int _stat,Text textCs){
        switch (_stat){
            case 0:
                textCs.text = "+ " + (int)_itemBase.ATK + " " + ScriptLocalization.Get("UIText/txt_"+DesSpecial[0]);
                break;
            case 1:
                textCs.text = "+ " + (int)_itemBase.HP + " " +  ScriptLocalization.Get("UIText/txt_"+DesSpecial[1]);
                break;
            case 2:
                textCs.text = "+ " + (int)_itemBase.Speed + " " + ScriptLocalization.Get("UIText/txt_"+DesSpecial[4]);
                break;
            case 3:
                textCs.text = "+ " + (int)_itemBase.Crit + " " + ScriptLocalization.Get("UIText/txt_"+DesSpecial[3]);
                break;
            case 4:
                textCs.text = "+ " + (int)_itemBase.Armor + " " + ScriptLocalization.Get("UIText/txt_"+DesSpecial[2]);
                break;
            case 5:
                textCs.text = "+ " + (int)_itemBase.AntiMagic + " " +  ScriptLocalization.Get("UIText/txt_"+DesSpecial[5]);
                break;
            case 6:
                textCs.text = "+ " + (int)_itemBase.AtkSpeed + " " +  ScriptLocalization.Get("UIText/txt_"+DesSpecial[15]);
                break;
            case 7:
                textCs.text = "+ " + (int)_itemBase.Dodge + " " +  ScriptLocalization.Get("UIText/txt_"+DesSpecial[7]);
                break;
            case 9:
                textCs.text = "+ " + (int)_itemBase.CritDamage + "% " +  ScriptLocalization.Get("UIText/txt_"+DesSpecial[12]);
                break;
        }
    }
    private void StatMainMoreOne(int _stat,Text textCs){
        switch (_stat){
            case 0:
                // With base ATK 40 and picked ATK 46.55, shows "+ 40 Damage(+6.55)" with the gain
                // in green, rounded to two decimals.
                textCs.text = "+ " + (int)_itemBase.ATK + " " + ScriptLocalization.Get("UIText/txt_"+DesSpecial[0])  +"(" + "<color=#50F64B>+" +System.Math.Round( (_ItemPick.ATK - _itemBase.ATK),2) + "</color>)";
                break;
            case 1:
                // HP gain is truncated to int instead of rounded to two decimals.
                textCs.text = "+ " + (int)_itemBase.HP + " " + ScriptLocalization.Get("UIText/txt_"+DesSpecial[1]) + "(" + "<color=#50F64B>+" + (int)(_ItemPick.HP - _itemBase.HP) + "</color>)";
                break;
            case 2:
                textCs.text = "+ " + (int)_itemBase.Speed + " " + ScriptLocalization.Get("UIText/txt_"+DesSpecial[4]) + "(" + "<color=#50F64B>+" + System.Math.Round( (_ItemPick.Speed - _itemBase.Speed),2) + "</color>)";
                break;
            case 3:
                textCs.text = "+ " + (int)_itemBase.Crit + " " + ScriptLocalization.Get("UIText/txt_"+DesSpecial[3]) + "(" + "<color=#50F64B>+" + System.Math.Round( (_ItemPick.Crit - _itemBase.Crit),2) + "</color>)";
                break;
            case 4:
                textCs.text = "+ " + (int)_itemBase.Armor + " " + ScriptLocalization.Get("UIText/txt_"+DesSpecial[2]) +  "(" + "<color=#50F64B>+" + System.Math.Round( (_ItemPick.Armor - _itemBase.Armor),2) + "</color>)";
                break;
            case 5:
                textCs.text = "+ " + (int)_itemBase.AntiMagic + " " + ScriptLocalization.Get("UIText/txt_"+DesSpecial[5]) +  "(" + "<color=#50F64B>+" + System.Math.Round( (_ItemPick.AntiMagic - _itemBase.AntiMagic),2) + "</color>)";
                break;
            case 6:
                textCs.text = "+ " + (int)_itemBase.AtkSpeed + " " + ScriptLocalization.Get("UIText/txt_"+DesSpecial[15]) + "(" + "<color=#50F64B>+" + System.Math.Round( (_ItemPick.AtkSpeed - _itemBase.AtkSpeed),2) + "</color>)";
                break;
            case 7:
                textCs.text = "+ " + (int)_itemBase.Dodge + " " + ScriptLocalization.Get("UIText/txt_"+DesSpecial[7]) + "(" + "<color=#50F64B>+" + System.Math.Round( (_ItemPick.Dodge - _itemBase.Dodge),2) + "</color>)";
                break;
            case 9:
                textCs.text = "+ " + (int)_itemBase.CritDamage + "% " + ScriptLocalization.Get("UIText/txt_"+DesSpecial[12])  + "(" + "<color=#50F64B>+" +System.Math.Round( (_ItemPick.CritDamage - _itemBase.CritDamage),2) + "%</color>)";
                break;
        }
    }

    /// <summary>
    /// Reads the current enhance level, so it reflects whatever level _ItemPick holds when called.
    /// </summary>
    public void SetPriceUpgradeAndSell(){

        if(_ItemPick.levelItem < lvMax){
            string[] priceUpArray = _itemBase.priceUp.Split('_');
            string[] priceUpGemArray = _itemBase.priceUpGem.Split('_');

            // priceUp and priceUpGem are underscore-separated lists indexed by enhance level, e.g.
            // level 1 takes the second entry.
            priceUpgradeCoin = int.Parse(priceUpArray[_ItemPick.levelItem]);
            priceUpgradeGem = int.Parse(priceUpGemArray[_ItemPick.levelItem]);

            if(GameManager.levelTalentSupportFake[8] > 0){
                // Integer division makes this a floored 10% discount when talent slot 8 is above
                // 0: 125 becomes 125 - 12 = 113.
                priceUpgradeCoin = Mathf.RoundToInt( priceUpgradeCoin - priceUpgradeCoin/10);
                priceUpgradeGem = Mathf.RoundToInt( priceUpgradeGem - priceUpgradeGem/10);
            }
            //set percent
            percentCoin = GameManager.percent[_ItemPick.colour][_ItemPick.levelItem] + _ItemPick.numberFailed ;
            // Gem rate is 15 points higher and capped at 100, e.g. 90% with coins gives 100% with
            // gems.
            percentGem = percentCoin + 15 ;

            if(percentGem > 100){
                percentGem = 100;
            }

            textPriceUpgrade.text = string.Empty;
            textPriceUpgradeCoin.text = priceUpgradeCoin.ToString();
            textPriceUpgradeGem.text = priceUpgradeGem.ToString();
            textpercentUpCoin.text = ScriptLocalization.Get("UIText/txt_rateSuccess") + percentCoin +"%";
            textpercentUpGem.text = ScriptLocalization.Get("UIText/txt_rateSuccess") + percentGem +"%";

            //set material
            if(_ItemPick.colour > 0){
                bgMaterial.SetActive(true);
                // idMaterialItem picks the material for this colour and item type; its id also
                // indexes the player's MaterialUpgrade stock.
                ImageMaterial.sprite = spriteMaterial[GameManager.idMaterialItem[_ItemPick.colour][_ItemPick.type]];
                ImageMaterial.SetNativeSize();
                // Owned material is shown white when it meets the amount needed for this level and
                // red when short, e.g. "3/5" in red.
                if(GameManager.MaterialUpgrade[GameManager.idMaterialItem[_ItemPick.colour][_ItemPick.type]] >= GameManager.conditionMaterial[_ItemPick.colour][_ItemPick.levelItem]){
                    textMaterial.text =  "<color=white>" + GameManager.MaterialUpgrade[GameManager.idMaterialItem[_ItemPick.colour][_ItemPick.type]] + "</color>" + "/" + GameManager.conditionMaterial[_ItemPick.colour][_ItemPick.levelItem];
                }else{
                    textMaterial.text =  "<color=red>" + GameManager.MaterialUpgrade[GameManager.idMaterialItem[_ItemPick.colour][_ItemPick.type]] + "</color>" + "/" + GameManager.conditionMaterial[_ItemPick.colour][_ItemPick.levelItem];
                }
            }else{
                bgMaterial.SetActive(false);
            }
            
            // The sell price is set here below max level, and in the max-level branch otherwise.
            priceSell = priceSellAll[_ItemPick.colour][_ItemPick.levelItem];
            textSell.text =  "+" + priceSell.ToString();    
        }else{
            // At max level the upgrade prices read the localized max text and the success rates
            // are cleared.
            textPriceUpgradeGem.text = ScriptLocalization.Get("UIText/txt_AUI_Max");
            textPriceUpgradeCoin.text = ScriptLocalization.Get("UIText/txt_AUI_Max");;
            textpercentUpCoin.text = string.Empty;
            textpercentUpGem.text = string.Empty;
            textPriceUpgrade.text = ScriptLocalization.Get("UIText/txt_AUI_Max");
            priceSell = priceSellAll[_ItemPick.colour][_ItemPick.levelItem];
            textSell.text =  "+" + priceSell.ToString();
        }
    }

        
}
