using UnityEngine;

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
    private GameObject Noti;

    private void Start()
    {
        CheckBtnBuy();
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
