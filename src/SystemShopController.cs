using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// The shop panel: the refreshing item shop (DataController.ListItemRefresh on its cards), chests
/// and bundles. Its popups and notices open under pointParent.
/// </summary>
public class SystemShopController : MonoBehaviour
{
    public MainController _Main;
    public Transform pointParent;
    /// <summary>
    /// Card background and frame by item colour.
    /// </summary>
    public Sprite[] spriteBg, spriteFrame;
    /// <summary>
    /// Price icon by idPrice (0 coins, 1 gems).
    /// </summary>
    public Sprite[] spriteBonus;
    public ItemShop[] itemShops = new ItemShop[0];
    /// <summary>
    /// Rolls the stats and price of the gear in stock.
    /// </summary>
    public SetDataItemsInGame _SetIt;
    /// <summary>
    /// Seconds a stock lasts after GameManager._saveTimeItemShop.
    /// </summary>
    public const int RefreshTime = 86400;
    private GameObject Noti;

    private void Start()
    {
        TimeSpan elapsed = DateTime.Now - DateTime.FromBinary(Convert.ToInt64(GameManager._saveTimeItemShop));
        if (GameManager.checkItemRefresh == 0 || elapsed.TotalSeconds >= RefreshTime)
        {
            RefreshItems();
        }
        CheckBtnBuy();
    }

    /// <summary>
    /// New stock, stamped with the time: two pieces of gear of the furthest map reached, priced in
    /// coins or gems as SetDataItemsInGame rolls them, upgrade materials, a soul lamp, soul stones
    /// and energy.
    /// </summary>
    private void RefreshItems()
    {
        DataController.ListItemRefresh = new List<ItemsRefresh>
        {
            Gear(),
            Gear(),
            new ItemsRefresh { typeShop = 5, type = Random.Range(0, GameManager.MaterialUpgrade.Length), numberShop = 3, idPrice = 0, valuePrice = 1500 },
            new ItemsRefresh { typeShop = 6, type = Random.Range(0, GameManager.MaterialCondition.Length), numberShop = 1, idPrice = 1, valuePrice = 50 },
            new ItemsRefresh { typeShop = 1, numberShop = 50, idPrice = 0, valuePrice = 2000 },
            new ItemsRefresh { typeShop = 2, numberShop = 30, idPrice = 1, valuePrice = 30 }
        };
        GameManager._saveTimeItemShop = DateTime.Now.ToBinary().ToString();
        GameManager.checkItemRefresh = 1;
    }

    /// <summary>
    /// A piece of gear rolled as a chest rolls it, blue or gold, of the level tier that drops on
    /// the furthest map reached (tiers past 4 have no shop price).
    /// </summary>
    private ItemsRefresh Gear()
    {
        int map = Math.Min(GameManager.key_stageEasy / 12, 2);
        int colour = Random.Range(0, 2);
        ItemController itemGet = CardChest.RollItem(map == 0 ? 0 : Random.Range(map * 2 - 1, map * 2 + 1), colour, _SetIt);
        return ItemsRefresh.Create(itemGet.ItemID, 3, 1, itemGet.type, itemGet.levelID, colour, itemGet.heroID, 0, itemGet.requied, -1, 0, itemGet.nameImage, _SetIt.HP, _SetIt.ATK, _SetIt.Armor, _SetIt.AntiMagic, _SetIt.Speed, _SetIt.AtkSpeed, _SetIt.Dodge, _SetIt.Crit, _SetIt.CritDamage, _SetIt.subHP, _SetIt.subATK, _SetIt.subArmor, _SetIt.subAntiMagic, _SetIt.subSpeed, _SetIt.subAtkSpeed, _SetIt.subDodge, _SetIt.subCrit, itemGet.priceUp, itemGet.priceUpGem, itemGet.priceSell, _SetIt.idSubStat, _SetIt.idSubStat2, _SetIt.idSpecial, _SetIt.percentSpecial, 0, _SetIt.idPrice, _SetIt.valuePriceShop);
    }

    /// <summary>
    /// Shows each shop entry on its card, so sold-out entries lock their buy button.
    /// </summary>
    public void CheckBtnBuy()
    {
        for (int i = 0; i < itemShops.Length && i < DataController.ListItemRefresh.Count; i++)
        {
            itemShops[i]._shopCon = this;
            itemShops[i].SetImage(DataController.ListItemRefresh[i]);
        }
    }

    public void ShowUIBuyItem(ItemsRefresh itemRf)
    {
        GameObject info = Instantiate(Resources.Load("SelectMap/InfoBuyItem")) as GameObject;
        InfoBuyItem buy = info.GetComponent<InfoBuyItem>();
        buy.itemRf = itemRf;
        buy._systemShop = this;
        SetChild(info);
    }

    public void SetChild(GameObject child)
    {
        child.transform.SetParent(pointParent);
        child.transform.localScale = Vector3.one;
        child.transform.localPosition = Vector3.zero;
        child.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }

    /// <summary>
    /// typeNoti 0 shows a toast 300 units above the centre, any other value the full notice. Only
    /// one notice exists at a time.
    /// </summary>
    public void ShowNotifice(int type, int typeNoti = 0)
    {
        if (Noti != null)
        {
            Destroy(Noti);
        }
        Noti = Instantiate(Resources.Load(typeNoti == 0 ? "SelectMap/NotificeToast" : "SelectMap/Notifice")) as GameObject;
        SetChild(Noti);
        if (typeNoti == 0)
        {
            Noti.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 300f);
        }
        Noti.GetComponent<NotificeController>().typeNotifice = type;
    }

    public void OnclickBack()
    {
        if (_Main != null)
        {
            _Main.OnMoveMap();
        }
        Destroy(gameObject);
    }
}
