/*
 * Shows one craftable item: Start looks up its data from the type, level, colour and hero fields
 * and draws its icon, background and frame; a click passes that data and this object to the
 * crafting system.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemCraft : MonoBehaviour
{
    public int typeItem;
    public int levelID;
    public int idColor;
    public int heroID;
    public Image ImgItem;
    public Image bgItem;
    public Image FrameItem;

    public Sprite[] spriteFrame;
    public Sprite[] spriteBg;
    ItemController _Items;
    public SystemCraftItem _SystemCraft;
    void Start()
    {
        SetInfo();
    }
    public void SetInfo()
    {
        _Items = DataController.GetInfoItemBytype(typeItem, levelID, idColor, heroID);
        SetImage();
    }
    public void OnclickMyseft()
    {
        _SystemCraft.GetComponent<SystemCraftItem>().SetItemCraft(_Items, gameObject);
    }
    void SetImage()
    {
        Sprite sprite = Resources.Load<Sprite>("ImageItem/" + _Items.nameImage);
        ImgItem.sprite = sprite;
        ImgItem.SetNativeSize();

        // Colour indexes both sprite arrays directly, so each array needs an entry for every
        // colour value.
        bgItem.sprite = spriteBg[_Items.colour];
        bgItem.SetNativeSize();

        FrameItem.sprite = spriteFrame[_Items.colour];
        FrameItem.SetNativeSize();
    }
}
