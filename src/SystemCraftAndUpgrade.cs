using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The parent panel of craft, enhance and materials: holds their popups under pointParent, the
/// material details and the notices.
/// </summary>
public class SystemCraftAndUpgrade : MonoBehaviour
{
    public MainController _Main;
    public Transform pointParent;
    public GameObject Info;
    public Image ImageMaterial;
    public Text textName, textDes, textUseTo;
    private GameObject Noti;

    /// <summary>
    /// Indexed by material kind: 0 craft (NumberMaterial), 1 upgrade (MaterialUpgrade), 2 special
    /// (MaterialCondition); the kind also offsets the sprite number by 0, 100 or 1000.
    /// </summary>
    private readonly string[] _nameTypeMaterial = { "Material", "MaterialUpgrade", "MaterialSpecial" };
    private readonly int[] _offsetSprite = { 0, 100, 1000 };

    public void SetChild(GameObject child)
    {
        child.transform.SetParent(pointParent);
        child.transform.localScale = Vector3.one;
        child.transform.localPosition = Vector3.zero;
        child.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }

    public void ShowInfoMateral(int kind, int id)
    {
        Info.SetActive(true);
        ImageMaterial.sprite = Resources.Load<Sprite>("ImageMaterial/Material" + (id + _offsetSprite[kind]));
        ImageMaterial.SetNativeSize();
        string key = _nameTypeMaterial[kind] + "_" + id;
        textName.text = ScriptLocalization.Get("UIText/txt_" + key);
        textDes.text = ScriptLocalization.Get("InfoItem/Des_" + key);
        textUseTo.text = ScriptLocalization.Get("InfoItem/UseTo_" + key);
    }

    public void CloseInfo()
    {
        Info.SetActive(false);
    }

    /// <summary>
    /// Shows a toast 300 units above the centre; a new one replaces the last.
    /// </summary>
    public void ShowNotifice(int type)
    {
        if (Noti != null)
        {
            Destroy(Noti);
        }
        Noti = Instantiate(Resources.Load("SelectMap/NotificeToast")) as GameObject;
        SetChild(Noti);
        Noti.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 300f);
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
