/*
 * Runs a difficulty-tier selection screen. On Start it slides its panels in, shows the
 * key_dailyDungeon count, may raise the hero battle limit and selects tier 0. Picking a tier
 * stores it in GameManager, then relights the current weekday's background, chooses which bonus
 * materials show and which sprites they use. Start spends one key and loads the Loading scene, or
 * opens the hero picker when no hero is placed. Popups and the hero panel are instantiated from
 * prefabs under pointParent; Back slides the panels out and destroys this object when the tweens
 * end.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DeadCityController : MonoBehaviour
{
    private float timeCounter;

    public GameObject systemHero;

    public Text TextKey;

    public RectTransform left;

    public RectTransform right;

    public RectTransform top;

    public RectTransform btnstart;

    public Button[] btnNormalHardHell;

    public Image[] imageBgDay;

    public Image[] imageMaterial;

    public GameObject[] bonusMaterial;

    public Material _Gray;

    public Transform pointParent;

    public MainController _Main;

    public PickHero _pickHero;

    private int dayofWeek;

    private int total;

    private int number;

    private int idmaterial;

    private int idDay;

    private GameObject Noti;

    /// <summary>
    /// Null until the first SetBonus call, which fills it with the scene's original sprites so that
    /// leaving tier 2 can restore them.
    /// </summary>
    private Sprite[] defaultMaterialSprites;

    // Start is called before the first frame update
    private void Start()
    {
        AnimWhenStart();
        SetText();
        SetCountBattle();
        OnclickBtnNormalHardHell(0);
    }

    private void SetBonus()
    {
        // DayOfWeek gives Sunday 0 through Saturday 6 from the local clock. For example, Wednesday
        // is 3, which sets idmaterial 2 and idDay 2. Sunday leaves idmaterial at its previous
        // value, which has no effect because total 3 shows every bonus material.
        dayofWeek = (int) System.DateTime.Now.DayOfWeek;
        switch (dayofWeek)
        {
            case 0:
                total = 3;
                idDay = 6;
                break;
            case 1:
                total = 1;
                idmaterial = 0;
                idDay = 0;
                break;
            case 2:
                total = 1;
                idmaterial = 1;
                idDay = 1;
                break;
            case 3:
                total = 1;
                idmaterial = 2;
                idDay = 2;
                break;
            case 4:
                total = 1;
                idmaterial = 0;
                idDay = 3;
                break;
            case 5:
                total = 1;
                idmaterial = 1;
                idDay = 4;
                break;
            case 6:
                total = 1;
                idmaterial = 2;
                idDay = 5;
                break;
        }

        // The snapshot has to be taken before tier 2 replaces any sprite. Otherwise the restore
        // loop below would bring back Material103 and later sprites instead of the originals.
        if (defaultMaterialSprites == null)
        {
            defaultMaterialSprites = new Sprite[imageMaterial.Length];
            for (int i = 0; i < imageMaterial.Length; i++)
            {
                defaultMaterialSprites[i] = imageMaterial[i].sprite;
            }
        }

        for (int i = 0; i < imageMaterial.Length; i++)
        {
            imageMaterial[i].sprite = defaultMaterialSprites[i];
            imageMaterial[i].SetNativeSize();
        }

        // Tier 0 sets number to 3, tier 1 to 5 and tier 2 to 4. Only tier 2 swaps the material
        // sprites.
        switch ((int) GameManager.key_EasyHardHelllDeadCity)
        {
            case 0:
                number = 3;
                break;
            case 1:
                number = 5;
                break;
            case 2:
                number = 4;
                for (int i = 0; i < imageMaterial.Length; i++)
                {
                    // Sprites are loaded in order from index 103, so imageMaterial[0] gets
                    // Material103, imageMaterial[1] gets Material104, and so on. The other tiers
                    // use the scene's original sprites, restored above.
                    Sprite sprite = Resources.Load<Sprite>("ImageMaterial/Material" + (103 + i));
                    imageMaterial[i].sprite = sprite;
                    imageMaterial[i].SetNativeSize();
                }

                break;
        }

        // The entry at idDay keeps full colour and every other entry is dimmed to 60% grey. Sunday
        // maps to index 6, so Monday through Sunday run from index 0 to 6.
        for (int j = 0; j < imageBgDay.Length; j++)
        {
            if (j == idDay)
            {
                imageBgDay[j].color = new Color(1, 1, 1, 1);
            }
            else
            {
                imageBgDay[j].color = new Color(0.6f, 0.6f, 0.6f, 1);
            }
        }

        for (int k = 0; k < bonusMaterial.Length; k++)
        {
            // On Sunday (total 3) all bonus materials are shown. On other days only the one at
            // idmaterial is shown.
            if (total != 3)
            {
                if (k == idmaterial)
                {
                    bonusMaterial[k].SetActive(true);
                }
                else
                {
                    bonusMaterial[k].SetActive(false);
                }
            }
            else
            {
                bonusMaterial[k].SetActive(true);
            }
        }
    }

    public void OnclickBtnNormalHardHell(int id)
    {
        // Tier 1 needs levelTeam of at least 14 and tier 2 needs at least 20. When the level is
        // too low, a popup (typeNoti 1) appears and the current tier and buttons stay as they
        // were. Start passes 0, so tier 0 always applies when the screen opens.
        if (id == 1 && (int) GameManager.levelTeam < 14)
        {
            ShowNotifice(30, 1);
        }
        else if (id == 2 && (int) GameManager.levelTeam < 20)
        {
            ShowNotifice(31, 1);
        }
        else
        {
            // The tier must be stored before SetBonus runs, because SetBonus reads it back from
            // GameManager.
            GameManager.key_EasyHardHelllDeadCity = (ObscuredInt) id;
            SetBonus();
            for (int i = 0; i < btnNormalHardHell.Length; i++)
            {
                Image image = btnNormalHardHell[i].GetComponent<Image>();
                // The chosen tier's button is disabled and greyed so it cannot be picked again.
                // Every other button is re-enabled and its material is cleared.
                if (i == id)
                {
                    btnNormalHardHell[i].interactable = false;
                    image.material = _Gray;
                }
                else
                {
                    btnNormalHardHell[i].interactable = true;
                    image.material = null;
                }
            }
        }
    }

    private void AnimWhenStart()
    {
        top.DOAnchorPosY(485, 0.5f, false).SetEase(Ease.Linear);
        left.DOAnchorPosX(-420, 0.5f, false).SetEase(Ease.Linear);
        right.DOAnchorPosX(520, 0.5f, false).SetEase(Ease.Linear);
        btnstart.DOAnchorPosY(-406, 0.5f, false).SetEase(Ease.Linear);
    }

    private void AnimEnd()
    {
        top.DOAnchorPosY(700, 0.5f, false).SetEase(Ease.Linear);
        left.DOAnchorPosX(-1600, 0.5f, false).SetEase(Ease.Linear);
        right.DOAnchorPosX(1600, 0.5f, false).SetEase(Ease.Linear);
        // All four tweens last 0.5 s, so only the last one needs OnComplete to destroy the screen
        // after the slide-out.
        btnstart.DOAnchorPosY(-700, 0.5f, false).SetEase(Ease.Linear).OnComplete(
            DestroyObject);
    }

    private void DestroyObject()
    {
        Object.Destroy(gameObject);
    }

    private void SetText()
    {
        TextKey.text = GameManager.key_dailyDungeon.ToString();
    }

    private void SetCountBattle()
    {
        // Raises maxHeroBattle from 2 to 3 once key_stageEasy reaches 24. Any other value of
        // maxHeroBattle is left as it is.
        if ((int) GameManager.key_stageEasy >= 24 && (int) GameManager.maxHeroBattle == 2)
        {
            GameManager.maxHeroBattle = 3;
        }
    }

    public void ShowNotifice(int type, int typeNoti)
    {
        // The bool conversion of a Unity object is false once that object is destroyed. Replacing
        // the old popup means at most one is open at a time.
        if ((bool) Noti)
        {
            Destroy(Noti);
        }

        if (typeNoti == 0)
        {
            Noti = Instantiate(Resources.Load("SelectMap/NotificeToast")) as GameObject;
        } 
        else
        {
            Noti = Instantiate(Resources.Load("SelectMap/Notifice")) as GameObject;
        }
        SetChild(Noti);

        // This runs after SetChild has zeroed anchoredPosition, so the toast ends up 300 units
        // above centre. Doing it before SetChild would lose the offset.
        if(typeNoti==0)
            Noti.transform.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 300, 0);

        Noti.GetComponent<NotificeController>().typeNotifice = type;
    }

    private void ChangeNativeSizeRecursively(Transform trans)
    {
        if (trans.name.Equals("imgMode")) trans.GetComponent<Image>().SetNativeSize();
        foreach (Transform t in trans)
        {
            ChangeNativeSizeRecursively(t);
        }
    }

    public void OnclickStart()
    {
        if ((int)GameManager.key_dailyDungeon > 0)
        {
            // heroesBattle marks empty slots with -1. With no hero placed, the hero picker opens
            // instead of the battle and no key is spent.
            if (checkNumberHeroBattle() == 0)
            {
                _pickHero.OnclickHero(0);
            }
            else
            {
                // The key is spent only when the battle actually loads. indexLoading 3 is set
                // before the Loading scene starts.
                GameManager.key_dailyDungeon--;
                GameManager.indexLoading = 3;
                SceneManager.LoadScene("Loading");
            }
        }
        else
        {
            ShowNotifice(24, 0);
        }
    }

    private int checkNumberHeroBattle()
    {
        int j = 0;
        for (int i = 0; i < GameManager.heroesBattle.Length; i++)
        {
            // Counts the slots that hold a hero. An empty or all -1 array gives 0.
            if (GameManager.heroesBattle[i] != -1)
            {
                j++;
            }
        }

        return j;
    }

    public void OnclickModify()
    {
        GameObject systemHero1 = Instantiate(systemHero);
        // The panel receives the same pointParent that SetChild then parents it under.
        systemHero1.GetComponent<SystemHeroController>().pointParent = pointParent;
        SetChild(systemHero1);
    }

    private void SetChild(GameObject child)
    {
        // Resets scale, position, sizeDelta and anchoredPosition so that prefabs with any saved
        // layout appear at the parent's origin.
        child.transform.SetParent(pointParent);
        child.transform.localScale = Vector3.one;
        child.transform.localPosition = Vector3.zero;
        child.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
        child.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }

    public void OnclickBack()
    {
        // _Main is optional. Without it the screen still animates out and destroys itself.
        if (_Main != null)
        {
            _Main.OnMoveMap();
        }

        AnimEnd();
    }
}
