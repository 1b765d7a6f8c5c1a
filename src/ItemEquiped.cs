/*
 * Drives one slot of the equipped-items panel: it shows the item's image, rarity background and
 * level, opens its details on click, and lets the player drag the item off to unequip it. Every
 * instance listens to the global EasyTouch events, and the handlers act only when the touched UI
 * element is this object. On release, a drop outside any "UIFrame" slot, or onto a slot of another
 * type, sends the item to InstanceItemClose and hides this slot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using HedgehogTeam.EasyTouch;
using CodeStage.AntiCheat.ObscuredTypes;

public class ItemEquiped : MonoBehaviour
{
    public int ItemID, typeOfItem,colorItem;
    private int levelUpgrade;
    GameObject Info;
    public GameObject obj;
    private GameObject _dragOb,ob;

    bool isDrag;
    //UI 
    public Image ImgItem,bgItem, FrameItem;
    public Text textMeshlevel;
    public ItemController _Items;


    public SystemInventoryController SystemInventory;

    private float crrTime;

    /// <summary>
    /// Subscribing on enable and unsubscribing on both disable and destroy ties the touch handlers
    /// to the slot being active.
    /// </summary>
    private void OnEnable()
    {
        EasyTouch.On_TouchDown += On_TouchDown;
        EasyTouch.On_TouchStart += On_TouchStart;
        EasyTouch.On_TouchUp += On_TouchUp;
    }
    private void OnDestroy()
    {
        EasyTouch.On_TouchDown -= On_TouchDown;
        EasyTouch.On_TouchStart -= On_TouchStart;
        EasyTouch.On_TouchUp -= On_TouchUp;
    }

    void OnDisable()
    {
        EasyTouch.On_TouchDown -= On_TouchDown;
        EasyTouch.On_TouchStart -= On_TouchStart;
        EasyTouch.On_TouchUp -= On_TouchUp;
    }
    private void On_TouchStart(Gesture gesture)
    {
        if (gesture.isOverGui)
        {
            // Reset on every touch start over UI, so the 0.15 s hold counted in On_TouchDown
            // starts fresh for each press.
            crrTime = 0;
            isDrag = false;

        }

    }
    private void On_TouchDown(Gesture gesture)
    {
        if (gesture.isOverGui)
        {
            // crrTime grows by the frame time on each On_TouchDown call over UI, not only on this
            // slot; the drag begins once it passes 0.15 s while this element is the one touched.
            crrTime += Time.deltaTime;
            if (gesture.pickedUIElement == this.gameObject && crrTime > 0.15f && isDrag == false)
            {
                _dragOb = this.gameObject;
                // The drag image is a single object held by SystemInventory and shared by all
                // slots; it takes this item's sprite and starts at the slot's position.
                obj = SystemInventory.obj;
                obj.SetActive(true);
                obj.GetComponent<ObjItemController>().ChangeImage(_Items.nameImage);
                obj.transform.localScale = new Vector3(1f, 1f, 1f);
                obj.transform.position = this.transform.position;
                isDrag = true;
            }
            if (isDrag == true && obj.activeSelf==true)
            {
                obj.transform.position = gesture.position;
            }
        }

    }
    private void On_TouchUp(Gesture gesture)
    {

        if (gesture != null)
        {
            if (gesture.pickedUIElement == _dragOb)
            {

                if (isDrag == true)
                {
                    // Unequipping is handled only while SystemInventory.checkCountItem() is below
                    // GameManager.totalSlotBag; a full bag hides the drag image and shows notice
                    // 14 instead.
                    if(SystemInventory.checkCountItem() < GameManager.totalSlotBag)
                    {
                        // The drop target is found by raycasting all UI at the current mouse
                        // position and taking the first hit tagged "UIFrame".
                        PointerEventData pointerEventData = new PointerEventData(EventSystem.current);
                        pointerEventData.pointerId = -1;
                        pointerEventData.position = Input.mousePosition;
                        bool inside = false;

                        List<RaycastResult> results = new List<RaycastResult>();
                        EventSystem.current.RaycastAll(pointerEventData, results);
                        for (int i = 0; i < results.Count; i++)
                        {

                            if (results[i].gameObject.CompareTag("UIFrame"))
                            {
                                ob = results[i].gameObject;
                                inside = true;
                                break;
                            }

                        }
                        HideObject();

                        if (inside == true)
                        {
                            int _indexType = ob.GetComponent<IndexController>().index;

                            // A drop onto a frame whose IndexController.index equals the item type
                            // leaves the item equipped; any other frame, or no frame, unequips it.
                            if (_Items.type != _indexType)
                            {
                                SystemInventory.InstanceItemClose(_Items);
                                HideMySelf();
                            }
                        }
                        else
                        {
                            SystemInventory.InstanceItemClose(_Items);
                            HideMySelf();
                        }
                    }

                    else
                    {
                        HideObject();
                        SystemInventory.ShowNoti(14);
                    }
                }
            }
        }
    }
    void HideObject()
    {
        obj.SetActive(false);
        isDrag = false;
    }
    public void SetInfo(ItemController _items)
    {

        _Items = _items;
        ItemID = _Items.ItemID;
        typeOfItem = _Items.type;

        



        SetImage();
        Settext();
    }

    public void SetInfoAgain()
    {
        Settext();
    }

    void Settext()
    {
        if (_Items.levelItem > 0)
        {
            textMeshlevel.gameObject.SetActive(true);
            textMeshlevel.text = _Items.levelItem.ToString();
        }
        else textMeshlevel.gameObject.SetActive(false);
    }

    public void OnclickMyseft()
    {
        SystemInventory.SetInfoItem(_Items, this.gameObject);
        SystemInventory.SetSelectItemEquiped(this.gameObject.transform.parent);


    }
    void SetImage()
    {
        Sprite spr = (Sprite)Resources.Load<Sprite>("ImageItem/" + _Items.nameImage);
        ImgItem.sprite = spr;
        ImgItem.SetNativeSize();
        // Sprite arrays are offset by one: index 0 is the empty-slot look that HideMySelf
        // restores, so colour 0 uses index 1.
        bgItem.sprite = SystemInventory.spriteBgItemEquip[_Items.colour+1];
        bgItem.SetNativeSize();
        FrameItem.sprite = SystemInventory.spiteFrameItemEquip[_Items.colour + 1];
        FrameItem.SetNativeSize();

    }
    public void HideMySelf()
    {
        bgItem.sprite = SystemInventory.spriteBgItemEquip[0];
        bgItem.SetNativeSize();
        FrameItem.sprite = SystemInventory.spiteFrameItemEquip[0];
        FrameItem.SetNativeSize();
        this.gameObject.SetActive(false);
    }
}
