/*
 * Shows one material icon with its count and, on click, opens that material's info panel.
 * idBoardMaterial picks the source: 0 uses sprites loaded from Resources and routes clicks to
 * _systemMat; any other value uses sprite arrays on _materialAwekening and routes clicks there.
 * Fields must be set before Start runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class MaterialShow : MonoBehaviour
{
    public int idBoardMaterial;
    public int typeMaterial;
    public int type;
    public int _Number;
    public Image Image;
    public Text _textNumber;
    public SystemMaterial _systemMat;

    public MaterialAwekening _materialAwekening;

    // Start is called before the first frame update
    void Start()
    {
        SetInfoMaterial();

    }

    private void SetInfoMaterial()
    {
        if(idBoardMaterial == 0)
        {
            // typeMaterial shifts the resource number: type 3 with typeMaterial 1 loads
            // "ImageMaterial/Material103", and with typeMaterial 2 loads "Material1003".
            switch (typeMaterial)
            {
                case 0:
                    SetImageMaterial(type);

                    break;
                case 1:
                    SetImageMaterial(type + 100);
                    break;
                case 2:
                    SetImageMaterial(type + 1000);
                    break;
            }
            Image.SetNativeSize();
        }
        else {
            // Here typeMaterial 2 indexes the soul-heroes sprites and 1 the fragment sprites; any
            // other value keeps the current sprite.
            if (typeMaterial == 2)
            {
                Image.sprite = _materialAwekening._systemAwekening.spriteSoulHeroes[type];
                Image.SetNativeSize();

            } else if(typeMaterial == 1)
            {
                Image.sprite = _materialAwekening._systemAwekening.spriteFragment[type];
                Image.SetNativeSize();
            }
        }
       
        _textNumber.text = "x" + _Number.ToString();
    }

    /// <summary>
    /// Uses the same idBoardMaterial test as SetInfoMaterial, so the info shown matches the board
    /// the icon came from.
    /// </summary>
    public void OnclickMySelf()
    {
        if(idBoardMaterial == 0)
        {
            _systemMat.ShowInfo(typeMaterial, type);
        } else
        {
            _materialAwekening.ShowInfo(typeMaterial, type);

        }
    }

    private void SetImageMaterial(int _typeMat)
    {
        Sprite _imgMat = Resources.Load<Sprite>("ImageMaterial/Material" + _typeMat);

        Image.sprite = _imgMat;
    }

}
