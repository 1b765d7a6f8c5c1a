/*
 * Drives one stage button in a map's stage window. SetStage takes the progress for the current
 * difficulty and shows the button locked or unlocked, with its stars and cup badge. change
 * highlights it as the selected stage, and OnclickMySelf records the choice and hands it to
 * WindowStageController. The global index idStage + 12 * idMap is used both for the progress
 * comparison and for the per-stage star and bonus arrays.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using I2.Loc;

public class StageController : MonoBehaviour
{
    const int NumberStageMap = 12;
    /// <summary>
    /// Stars a stage can earn. A stage at this count whose bonus entry is still 0 shows NotiCup.
    /// </summary>
    const int MaxStar = 5;

    public int idMap;
    public int idStage;

    int keyStage;

    public Sprite sprite;
    public Sprite spriteLock;
    public Sprite spriteLight;
    public Sprite starGray;
    public Sprite starLightEasy;
    public Sprite starLightHard;
    public Sprite starLightHell;

    public GameObject Lock;
    public GameObject Stars;
    public GameObject textStage;
    public GameObject _window;
    public GameObject NotiCup;
    public Image[] starStages;

    void Start()
    {
        // Pops in from 0.1 scale to full size over one second with an overshoot.
        transform.localScale = new Vector3 (0.1f,0.1f,0.1f);
        transform.DOScale(1f, 1f).SetEase(Ease.OutBack);
    }
    public void OnclickMySelf()
    {
        // Global stage index, e.g. idStage 3 on idMap 2 gives 3 + 24 = 27.
        GameManager.stage = idStage + NumberStageMap * idMap; ;
        _window.GetComponent<WindowStageController>().changeStage(idStage);
    }
    public void change()
    {
        GameManager.stage = idStage + NumberStageMap * idMap;
        GetComponent<Image>().sprite = spriteLight;
        GetComponent<Image>().SetNativeSize();
        checkStars();
        SetNotiCup();
        textStage.GetComponent<Outline>().enabled = true;
        // Selected look is the light sprite with outlined pale-green text. SetStage restores white
        // text without the outline.
        textStage.GetComponent<Text>().color = new Color(155f/255f,1,185f/255f,1);
        textStage.GetComponent<Text>().text = ScriptLocalization.Get("UIText/txt_AUI_Stage") + " " + (idStage + 1).ToString();
    }
    public void SetStage()
    {
        // Any other difficulty value leaves keyStage as it was, which is 0 on first use.
        switch (GameManager.key_EasyHardHelll)
        {
            case KeyEasyHardHell.EASY:
                keyStage = GameManager.key_stageEasy;
                break;
            case KeyEasyHardHell.HARD:
                keyStage = GameManager.key_stageHard;
                break;
            case KeyEasyHardHell.HELL:
                keyStage = GameManager.key_stageHell;
                break;
            default:
                break;
        }
        // Locked only when the global index is above keyStage, so the stage at exactly keyStage is
        // open. With keyStage 27, stages 0 to 27 are unlocked.
        if ((idStage+(NumberStageMap*idMap)) > keyStage)
        {
            GetComponent<Image>().sprite = spriteLock;
            GetComponent<Image>().SetNativeSize();
            GetComponent<Image>().raycastTarget = false; 

            Lock.SetActive(true);
            Stars.SetActive(false);
            textStage.SetActive(false);
        }
        else
        {
            GetComponent<Image>().sprite = sprite;
            GetComponent<Image>().SetNativeSize();
            GetComponent<Image>().raycastTarget = true;
            Lock.SetActive(false);
            Stars.SetActive(true);
            checkStars();
            SetNotiCup();
            textStage.SetActive(true);
            textStage.GetComponent<Outline>().enabled = false;
            textStage.GetComponent<Text>().color = Color.white;
            textStage.GetComponent<Text>().text = ScriptLocalization.Get("UIText/txt_AUI_Stage") + " " + (idStage+1).ToString();
        }
    }
    void checkStars()
    {
        for (int i = 0;i< starStages.Length; i++)
        {
            if (GameManager.key_EasyHardHelll == KeyEasyHardHell.EASY)
            {
                // The first N images light in the difficulty's colour, N being the stars saved for
                // this stage, and the rest turn gray. With 3 stars and five images, images 0 to 2
                // light and images 3 and 4 are gray.
                if (i < GameManager.key_starEasy[idStage + idMap * NumberStageMap])
                {
                    starStages[i].sprite = starLightEasy;
                }
                else
                {
                    starStages[i].sprite = starGray;
                }
            }
            else if (GameManager.key_EasyHardHelll == KeyEasyHardHell.HARD)
            {
                if (i < GameManager.key_starHard[idStage + idMap * NumberStageMap])
                {
                    starStages[i].sprite = starLightHard;
                }
                else
                {
                    starStages[i].sprite = starGray;
                }
            }
            else
            {
                if (i < GameManager.key_starHell[idStage + idMap * NumberStageMap])
                {
                    starStages[i].sprite = starLightHell;
                }
                else
                {
                    starStages[i].sprite = starGray;
                }
            }
            // Resizes each image to its newly assigned sprite.
            starStages[i].SetNativeSize();
        }
    }
    public void SetNotiCup()
    {
        // The badge needs all 5 stars and a bonus entry of 0 for the current difficulty. Any other
        // difficulty value leaves the badge unchanged.
        switch (GameManager.key_EasyHardHelll)
        {
            case KeyEasyHardHell.EASY:
                if (GameManager.key_starEasy[idStage + idMap * NumberStageMap] == MaxStar && GameManager.bonusEasy[idStage + idMap *NumberStageMap] == 0)
                {
                    NotiCup.SetActive(true);
                }
                else
                {
                    NotiCup.SetActive(false);
                }
                break;
            case KeyEasyHardHell.HARD:
                if (GameManager.key_starHard[idStage + idMap *NumberStageMap] == MaxStar && GameManager.bonusHard[idStage + idMap * NumberStageMap] == 0)
                {
                    NotiCup.SetActive(true);
                }
                else
                {
                    NotiCup.SetActive(false);
                }
                break;
            case KeyEasyHardHell.HELL:
                if (GameManager.key_starHell[idStage + idMap *NumberStageMap] == MaxStar && GameManager.bonusHell[idStage + idMap * NumberStageMap] == 0)
                {
                    NotiCup.SetActive(true);
                }
                else
                {
                    NotiCup.SetActive(false);
                }
                break;
        }
    }

}
