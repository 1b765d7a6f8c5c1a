/*
 * Handles a dropped equipment item. Start rolls an item type and a level tier from the current
 * stage, fetches the matching template from DataController and loads its sprite from Resources.
 * AddItemToList rolls stats through SetDataItemsInGame and builds an ItemController, which goes
 * into both the bag and the drop display lists. If the bag is full it raises "NotificeItemsFull"
 * instead. itemGet is set only in Start, so AddItemToList needs Start to have run first.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
// Facebook
using Facebook.Unity;
public class ItemDrop : MonoBehaviour 
{
    public SpriteRenderer ImageItemDrop;
    public GameObject Shadow;
    public int typesItemDrop;
    /// <summary>
    /// Stays -1 unless the rolled type is 0, in which case it becomes 0–3.
    /// </summary>
    private int heroID=-1;
    private int levelID;
    public int idColor;
    private int countI;
    private ItemController itemGet;

    public SetDataItemsInGame _SetIt;

    void Start () 
    {
        GetTypeRandom();

        GetLevelIDRandom();

        itemGet= DataController.GetInfoItemBytype(typesItemDrop,levelID,idColor,heroID);    

        Sprite boostSprite =  Resources.Load<Sprite>("ImageItem/"+itemGet.nameImage);
        ImageItemDrop.sprite = boostSprite as Sprite;
        // In tutorial step 1 the item goes into the bag at once with type 0, so RunScale is not
        // called and the drop is not destroyed here.
        if(GameManager.Tutorial==1){
            AddItemToList(0);
        }

    }
    /// <summary>
    /// A stage below 12 gives tier 0 for every type. Each later band of 12 stages gives type 0 one
    /// fixed tier (1, 2, 3) and other types one of two tiers; for example, stage 30 gives 3 or 4.
    /// </summary>
    private void GetLevelIDRandom(){
        if((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)GameManager.stage<12){
            levelID=0;
        }else if((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)GameManager.stage<24){
            if(typesItemDrop==0){
                levelID=1;
            }else{
                levelID=Random.Range(1,3);
            }
        }else if((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)GameManager.stage<36){
            if(typesItemDrop==0){
                levelID=2;
            }else{
                levelID=Random.Range(3,5);
            }
        }else{
            if(typesItemDrop==0){
                levelID=3;
            }else{
                levelID=Random.Range(5,7);
            }
        }
    }
    private void GetTypeRandom(){
        if(GameManager.Tutorial!=1 && GameManager.Tutorial!=5){
            // The integer range excludes its upper bound, so this yields 2–8. Remapping 2 to 0
            // makes types 0 and 3–8 each about 1 in 7.
            int ran= Random.Range(2,9);
            if(ran ==2){
                ran=0;//hero
            }
            typesItemDrop = ran;
            if(typesItemDrop==0){
                heroID = Random.Range(0,4);
            }
        }else{
            if(GameManager.Tutorial==1){
                typesItemDrop = 8;
            }else if(GameManager.Tutorial==5){//hero
                typesItemDrop = 0;
                if(typesItemDrop==0){
                    heroID = Random.Range(0,4);
                }
            }
        }
       
        
    }

    public void AddItemToList(int type){
        countI=0;
        // Counts bag entries whose isUse is -1; only these count against totalSlotBag.
        for(int i=0;i<DataController.ItemBags.Count;i++){
            if(DataController.ItemBags[i].isUse==-1){
                countI+=1;
            }
        }
        if(countI<(CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)GameManager.totalSlotBag){
                
            // Must run before Create so that the _SetIt stat fields hold fresh rolls for this
            // item.
            _SetIt.RandomStatItem(itemGet);

            ItemController temp=ItemController.Create((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)GameManager.countList,typesItemDrop,levelID,idColor,heroID,0,
            itemGet.requied,-1,DataController.ItemBags.Count,itemGet.nameImage,
            _SetIt.HP,_SetIt.ATK,_SetIt.Armor,_SetIt.AntiMagic,_SetIt.Speed,_SetIt.AtkSpeed,_SetIt.Dodge,_SetIt.Crit,_SetIt.CritDamage,
            _SetIt.subHP,_SetIt.subATK,_SetIt.subArmor,_SetIt.subAntiMagic,_SetIt.subSpeed,_SetIt.subAtkSpeed,_SetIt.subDodge,_SetIt.subCrit,
            "0","0","0","0","0","0","0","0",
            itemGet.priceUp,itemGet.priceUpGem,itemGet.priceSell,_SetIt.idSubStat,_SetIt.idSubStat2,_SetIt.idSpecial,_SetIt.percentSpecial,"0","0",0,0);

            DataController.ItemBags.Add(temp);
            DataController.ItemDropShow.Add(temp);

            // countList is the first value passed to Create and advances after each added item, so
            // the next item gets a new value.
            GameManager.countList+=1;

            
            // Only type 1 plays the pickup sound and removes the drop; type 0 leaves it in the
            // scene.
            if((int)type==1){
                RunScale();
            }

        }else{
            EventManager.TriggerEvent("NotificeItemsFull", null, null);
        }

    }
  
    public void RunScale(){
        MasterAudio.PlaySound("GamePlaySFX", 1.0f, null, 0.0f, "GetItem");
        this.GetComponent<BoxCollider2D>().enabled=false; 
        this.GetComponent<Rigidbody2D>().isKinematic=true; 
        Destroy(this.gameObject);
    }

}
