/*
 * Drives one item in the inventory bag: it shows the item image and level, opens its details on
 * click, and lets the player drag it onto an equipment slot to wear it. Touch handlers are
 * attached only once GameManager.Tutorial is above 5. A press held over 0.15 s shows the shared
 * drag image from _Inventory.obj, closes the inventory scroll for the item type and follows the
 * finger. Releasing over a matching "UIItem" slot with a high enough hero level equips the item
 * and destroys this entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.EventSystems;
using CodeStage.AntiCheat.ObscuredTypes;

using HedgehogTeam.EasyTouch;

public class ItemNotEquip : MonoBehaviour
{
    public int ItemID, typeOfItem,colorItem,levelID;
    private int levelUpgrade;
    GameObject Info;
    public GameObject obj;
    private GameObject _dragOb, ob;

    public SystemInventoryController _Inventory;

    bool isDrag;

    //UI 
    public Image ImgItem;
    public Text textMeshlevel;
    
    ItemController Items;

    private float crrTime;

    private void OnEnable()
    {
        // Subscribing and unsubscribing share the same Tutorial > 5 condition, so bag items cannot
        // be dragged during the early tutorial steps.
        if(GameManager.Tutorial >5)
        {
            EasyTouch.On_TouchDown += On_TouchDown;
            EasyTouch.On_TouchStart += On_TouchStart;
            EasyTouch.On_TouchUp += On_TouchUp;
        }
    }
    private void OnDestroy()
    {
        if (GameManager.Tutorial > 5)
        {
            EasyTouch.On_TouchDown -= On_TouchDown;
            EasyTouch.On_TouchStart -= On_TouchStart;
            EasyTouch.On_TouchUp -= On_TouchUp;
        }
    }
    void OnDisable()
    {
        if (GameManager.Tutorial > 5)
        {
            EasyTouch.On_TouchDown -= On_TouchDown;
            EasyTouch.On_TouchStart -= On_TouchStart;
            EasyTouch.On_TouchUp -= On_TouchUp;
        }
    }

    private void On_TouchStart(Gesture gesture)
    {
        if (gesture.isOverGui)
        {
            crrTime = 0;
            isDrag = false;

        }
    }
    private void On_TouchDown(Gesture gesture)
    {
        if (gesture.isOverGui)
        {
            // The hold timer runs for every press over UI; the drag starts only when the press is
            // on this object and has lasted over 0.15 s.
            crrTime+=Time.deltaTime;
            if (gesture.pickedUIElement == this.gameObject && crrTime > 0.15f && isDrag == false)
            {
                _dragOb = this.gameObject;
                obj = _Inventory.obj;
                obj.SetActive(true);
                obj.GetComponent<ObjItemController>().ChangeImage(Items.nameImage);
                obj.transform.localScale = new Vector3(1f, 1f, 1f);
                // z is forced to 0 both when the drag image is placed and while it follows the
                // touch.
                obj.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, 0);
                isDrag = true;
                // The scroll is closed for this item's type while dragging; HideObject reopens it
                // with OpenScroll when the drop is handled.
                _Inventory.CloseScroll(Items.type);
            }
            
            if(isDrag==true && obj.activeSelf==true)
            {
                obj.transform.position = new Vector3(gesture.position.x, gesture.position.y, 0);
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
                    PointerEventData pointerEventData = new PointerEventData(EventSystem.current);
                    pointerEventData.pointerId = -1;
                    pointerEventData.position = Input.mousePosition;
                    bool inside = false;

                    List<RaycastResult> results = new List<RaycastResult>();
                    EventSystem.current.RaycastAll(pointerEventData, results);
                    for (int i = 0; i < results.Count; i++)
                    {

                        // Only hits tagged "UIItem" count as equipment slots, and the first one
                        // found is used.
                        if (results[i].gameObject.CompareTag("UIItem"))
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
                        int _indexItem=ob.GetComponent<IndexItem>().indexItem;
                        
                        // The slot's IndexController.index must equal the item type, and type 2 is
                        // never equipped by drag. The hero selected by _Inventory.idHr needs a
                        // level of at least Items.requied, otherwise notice 4 is shown. A failed
                        // type check gives no feedback.
                        if (Items.type == _indexType&& Items.type!=2)
                        {
                            if(GameManager.levelHero[_Inventory.idHr]>=Items.requied)
                            {
                                checkWhenWearItem(_indexItem);
                            }
                            else _Inventory.ShowNoti(4);
                            
                        }

                    }
                    
                }
            }
        }
    }
    /// <summary>
    /// An indexItem of -1 goes straight to InstanceItem; any other value first calls CloseItem for
    /// this type, then InstanceItem. Either way this bag entry is destroyed.
    /// </summary>
    private void checkWhenWearItem(int _indexItem)
    {
        if (_indexItem == -1) _Inventory.InstanceItem(Items);
        else
        {//tháo ps mới đem vào
            _Inventory.CloseItem(Items.type);
            _Inventory.InstanceItem(Items);
        }

        Destroy(this.gameObject);
    }

    void HideObject()
    {
        _Inventory.OpenScroll();
        obj.SetActive(false);
        isDrag = false;
    }

    public void SetInfoAgain()
    {
        Settext();
    }
    public void SetInfo(ItemController _items)
    {
        Items = _items;
        ItemID = Items.ItemID;
        colorItem=Items.colour;
        typeOfItem = Items.type;
        levelID = Items.levelID;

        SetImage();
        Settext();
    }

    void Settext()
    {
        if (Items.levelItem > 0)
        {
            textMeshlevel.gameObject.SetActive(true);
            textMeshlevel.text = Items.levelItem.ToString();
        }
        else textMeshlevel.gameObject.SetActive(false);
    }

    public void OnclickMyseft()
    {
        _Inventory.SetInfoItem(Items, this.gameObject);
        _Inventory.Setclick();
        // Selection is set on the grandparent transform, one level higher than the parent that
        // ItemEquiped passes for its slot.
        _Inventory.SetSelectItemNotEquip(this.gameObject.transform.parent.parent);


    }
    void SetImage()
    {
        Sprite spr = (Sprite)Resources.Load<Sprite>("ImageItem/" + Items.nameImage);
        ImgItem.sprite = spr;
        ImgItem.SetNativeSize();
    }
}
