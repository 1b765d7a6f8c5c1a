/*
 * Displays a reward pop-up whose content is chosen by SetReward. The panel at index _typeReward in
 * AllObject is shown and all others are hidden, then that panel's texts or images are filled.
 * Start only scales the board in, and OK destroys the object at once with no closing tween.
 */
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using DG.Tweening;
using Facebook.Unity;
using Firebase.Analytics;
using CodeStage.AntiCheat.ObscuredTypes;

public class NotificeReward : MonoBehaviour
{
    public GameObject Board;
    public GameObject[] AllObject;

    public Text _textCoinChao;
    public Text _textGem;

    public Text _textEnergy;
    public GameObject bundleNormal;
    public GameObject bundleSpecial;
    public GameObject[] bundleShop;

    public Image ImageBundle;
    public Image ImageItem;
    public Image ImageBg;
    public Image ImageFrame;

    public Sprite[] spriteBundle;
    public Sprite[] spriteFrameItem;
    public Sprite[] spriteBGItem;
    void Start()
    {
        Board.transform.localScale = Vector3.zero;
        Board.transform.DOScale(1, 0.25f).SetEase(Ease.Linear);
    }

    public void SetReward(int _typeReward, int _idReward, int number1, int number2, string nameItem)
    {
        // AllObject order must match reward types 0 to 4, and a type past the end of the array
        // leaves every panel hidden.
        for (int i = 0; i < AllObject.Length; i++)
        {
            if (i == _typeReward)
            {
                AllObject[i].SetActive(true);
            }
            else
            {
                AllObject[i].SetActive(false);
            }
        }

        switch (_typeReward)
        {
            case 0:
                _textCoinChao.text = "x " + number1.ToString();
                _textGem.text = "x " + number2.ToString();
                break;
            case 1:
                _textEnergy.text = "x " + number1.ToString();
                break;
            case 2:
                // Ids 0 to 2 pick a sprite from spriteBundle for the normal bundle, and any higher
                // id shows the special bundle with no sprite change.
                if (_idReward < 3)
                {
                    bundleNormal.SetActive(true);
                    ImageBundle.sprite = spriteBundle[_idReward];
                    ImageBundle.SetNativeSize();
                }
                else
                {
                    bundleSpecial.SetActive(true);
                }
                break;
            case 3:
                bundleShop[_idReward].SetActive(true);
                break;
            case 4:
                // The item art is loaded by name from the ImageItem folder under Resources, while
                // _idReward picks the background and frame from the sprite arrays.
                Sprite spr = Resources.Load<Sprite>("ImageItem/" + nameItem);
                ImageItem.sprite = spr;
                ImageItem.SetNativeSize();
                ImageBg.sprite = spriteBGItem[_idReward];
                ImageBg.SetNativeSize();
                ImageFrame.sprite = spriteFrameItem[_idReward];
                ImageFrame.SetNativeSize();
                break;
        }
    }

    public void OnclickOk()
    {
        Destroy(gameObject);
    }
}
