using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One material icon in a stage's drop list. type is a drop code: material ids, 100+ upgrade
/// materials, 1000+ special materials, 2000 the ancient token.
/// </summary>
public class MaterialDropShowWin : MonoBehaviour
{
    public Image ImageMaterial;

    public void SetDataMaterialDropStage(int type)
    {
        ImageMaterial.sprite = Resources.Load<Sprite>("ImageMaterial/Material" + type);
        ImageMaterial.SetNativeSize();
    }
}
