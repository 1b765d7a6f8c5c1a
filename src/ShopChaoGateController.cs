using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The Chaos Gate shop: DataController.ListItemChaoGate shown on its cards and bought with Chaos
/// Gate coins.
/// </summary>
public class ShopChaoGateController : MonoBehaviour
{
    /// <summary>
    /// Fragment sprites by fragment type.
    /// </summary>
    public Sprite[] SpriteFragment;
    public ItemShop[] itemShops = new ItemShop[0];

    private void Start()
    {
        if (GameManager.checkItemChaoGate == 0)
        {
            RefreshItems();
        }
        CheckBtnBuy();
    }

    /// <summary>
    /// New stock, once a day (SaveGameController.NewDay clears checkItemChaoGate): coins, medals
    /// for awakening, energy, upgrade materials and a soul lamp.
    /// </summary>
    private void RefreshItems()
    {
        DataController.ListItemChaoGate = new List<ItemsRefresh>
        {
            new ItemsRefresh { typeShop = 0, numberShop = 5000, valuePrice = 10 },
            new ItemsRefresh { typeShop = 1, type = Random.Range(0, GameManager.MaterialFragment.Length), numberShop = 5, valuePrice = 20 },
            new ItemsRefresh { typeShop = 1, type = Random.Range(0, GameManager.MaterialFragment.Length), numberShop = 10, valuePrice = 35 },
            new ItemsRefresh { typeShop = 2, numberShop = 30, valuePrice = 10 },
            new ItemsRefresh { typeShop = 3, type = Random.Range(0, GameManager.MaterialUpgrade.Length), numberShop = 5, valuePrice = 15 },
            new ItemsRefresh { typeShop = 4, type = Random.Range(0, GameManager.MaterialCondition.Length), numberShop = 1, valuePrice = 30 }
        };
        GameManager.checkItemChaoGate = 1;
    }

    private void CheckBtnBuy()
    {
        for (int i = 0; i < itemShops.Length && i < DataController.ListItemChaoGate.Count; i++)
        {
            itemShops[i]._shopChaoGate = this;
            itemShops[i].SetImageShopChaoGate(DataController.ListItemChaoGate[i]);
        }
    }

    /// <summary>
    /// Buys the entry when there are enough Chaos Gate coins. typeShop follows the card layout:
    /// 0 coins, 1 hero fragments, 2 energy, 3 upgrade materials, 4 and up special materials.
    /// </summary>
    public void ShowUIBuyItem(ItemsRefresh itemRf)
    {
        if (itemRf.soldOut != 0 || GameManager.totalCoinChao < itemRf.valuePrice)
        {
            return;
        }
        GameManager.totalCoinChao -= itemRf.valuePrice;
        switch (itemRf.typeShop)
        {
            case 0:
                GameManager.totalCoin += itemRf.numberShop;
                break;
            case 1:
                GameManager.MaterialFragment[itemRf.type] += itemRf.numberShop;
                break;
            case 2:
                GameManager.totalEnergy += itemRf.numberShop;
                break;
            case 3:
                GameManager.MaterialUpgrade[itemRf.type] += itemRf.numberShop;
                break;
            default:
                GameManager.MaterialCondition[itemRf.type] += itemRf.numberShop;
                break;
        }
        itemRf.soldOut = 1;
        CheckBtnBuy();
    }
}
