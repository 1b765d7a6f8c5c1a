/*
 * Loads a named sprite from the ImageItem resources and shows it at native size.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjItemController : MonoBehaviour
{
    public Image _ImgItem;

    public void ChangeImage(string _nameImgItem)
    {
        Sprite _imgNew = Resources.Load<Sprite>("ImageItem/" + _nameImgItem);
        _ImgItem.sprite = _imgNew;
        _ImgItem.SetNativeSize();

    }
}
