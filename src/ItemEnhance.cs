/*
 * Shows an item on the enhance screen: SetInfo copies the given item's ID, colour, type and level
 * into public fields and draws its level and images; SetInfoAgain redraws only the level, and a
 * click hands the item and this object to the enhance controller.
 */
using UnityEngine;
using UnityEngine.UI;
public class ItemEnhance : MonoBehaviour
{
    public int ItemID;
    public int colorItem;
    public int levelID;
    public int typeOfItem;
    public EnhanceController _EnhanceCon;
    ItemController _Items;
    public Image ImgItem;
    public Image bgItem;
    public Image FrameItem;

    public Text textLevel;

    public Sprite[] spriteFrame;
    public Sprite[] spriteBg;
    public void SetInfo(ItemController _item)
    {
        _Items = _item;
        ItemID = _Items.ItemID;
        colorItem = _Items.colour;
        typeOfItem = _Items.type;
        levelID = _Items.levelID;
        SetLevel();
        SetImage();
    }
    void SetLevel()
    {
        // Levels of zero or less leave the label blank.
        if (_Items.levelItem > 0)
        {
            textLevel.text = _Items.levelItem.ToString();
        }
        else
        {
            textLevel.text = string.Empty;
        }
    }
    public void SetInfoAgain()
    {
        SetLevel();
    }
    void SetImage()
    {
        Sprite sprite = Resources.Load<Sprite>("ImageItem/" + _Items.nameImage);
        ImgItem.sprite = sprite;
        ImgItem.SetNativeSize();

        // The index is colour + 1, so colour 0 uses element 1, unlike ItemCraft's direct indexing.
        bgItem.sprite = spriteBg[_Items.colour + 1];
        bgItem.SetNativeSize();

        FrameItem.sprite = spriteFrame[_Items.colour + 1];
        FrameItem.SetNativeSize();
    }
    public void OnclickMySelf()
    {
        _EnhanceCon.SetInfomationItem(_Items, gameObject);
    }
}
