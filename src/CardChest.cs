using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A reward card of an opened chest: rolls one item for the chest's tier, puts it in the bag and
/// shows it. Colours are 0 blue, 1 gold and 2 red.
/// </summary>
public class CardChest : MonoBehaviour
{
    public Image ImageItem;
    public Image Frame;
    public Image bgAfter;
    public SetDataItemsInGame _SetIt;
    /// <summary>
    /// Chance in percent that a random card is gold instead of blue.
    /// </summary>
    public int percentGold = 10;

    public void RandomItem()
    {
        AddItem(Random.Range(0, 100) < percentGold ? 1 : 0);
    }

    public void SureItem()
    {
        AddItem(1);
    }

    public void RandomItemRed()
    {
        AddItem(2);
    }

    /// <summary>
    /// Chests 0 to 6 give items of level tier 0 to 6; the red chest gives any tier.
    /// </summary>
    private void AddItem(int colour)
    {
        OpenChest chest = GetComponentInParent<OpenChest>();
        ItemController itemGet = RollItem(chest.idChest < 7 ? chest.idChest : Random.Range(0, 7), colour, _SetIt);
        ItemController item = ItemController.Create((int)GameManager.countList, itemGet.type, itemGet.levelID, colour, itemGet.heroID, 0, itemGet.requied, -1, DataController.ItemBags.Count, itemGet.nameImage, _SetIt.HP, _SetIt.ATK, _SetIt.Armor, _SetIt.AntiMagic, _SetIt.Speed, _SetIt.AtkSpeed, _SetIt.Dodge, _SetIt.Crit, _SetIt.CritDamage, _SetIt.subHP, _SetIt.subATK, _SetIt.subArmor, _SetIt.subAntiMagic, _SetIt.subSpeed, _SetIt.subAtkSpeed, _SetIt.subDodge, _SetIt.subCrit, "0", "0", "0", "0", "0", "0", "0", "0", itemGet.priceUp, itemGet.priceUpGem, itemGet.priceSell, _SetIt.idSubStat, _SetIt.idSubStat2, _SetIt.idSpecial, _SetIt.percentSpecial, "0", "0", 0, 0);
        DataController.ItemBags.Add(item);
        GameManager.countList++;

        ImageItem.sprite = Resources.Load<Sprite>("ImageItem/" + itemGet.nameImage);
        ImageItem.SetNativeSize();
        Frame.sprite = chest.spriteFrame[colour];
        bgAfter.sprite = chest.spriteBG[colour];
    }

    /// <summary>
    /// The table row of an item of that level tier and colour, its stats and shop price rolled by
    /// setIt. Types are rolled as ItemDrop rolls them: 3 to 8, or 0 (a hero's own item, at the hero
    /// tier of that level).
    /// </summary>
    public static ItemController RollItem(int levelID, int colour, SetDataItemsInGame setIt)
    {
        int type = Random.Range(2, 9);
        int heroID = -1;
        if (type == 2)
        {
            type = 0;
            heroID = Random.Range(0, 4);
            levelID = (levelID + 1) / 2;
        }
        ItemController itemGet = DataController.GetInfoItemBytype(type, levelID, colour, heroID);
        setIt.RandomStatItem(itemGet);
        return itemGet;
    }
}
