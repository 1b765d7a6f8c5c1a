/*
 * Runs a reward screen where a cup breaks open and the player flips cards to collect stage
 * bonuses. Start picks the cup data for the current difficulty and moves a placeholder cup to the
 * centre; on arrival a Spine cup replaces it, and that cup's animation event spawns break
 * particles and deals the cards. Opening a card calls RandomBonusCup, which draws one of the
 * remaining cup entries, credits it to the GameManager totals and fills that card's icon and text.
 * CalculateReceive then counts openings, and OpenCard plays the flip. After two cards the rest
 * lock, and a third can be opened through WatchVideo and OpenCardVideo.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;
using Spine;
public class CollectCup : MonoBehaviour
{
    public int curstage;
    public Image[] card;
    public Image BGMo;
    public Image[] IconBonus;
    public Text[] textBonus;
    public GameObject[] allHideCard;
    public GameObject[] btnvideo;
    public GameObject CupFake, skeletonCup, particleCupBroken, _WindowStage, btnOK;
    GameObject _skeletonCup;
    public Sprite spriteCardShow, spriteCardGem;
    public Sprite[] spriteBonus;
    int countReceive, idBonusCup;
    float value;
    /// <summary>
    /// One flag per card, set to 1 when opened; CalculateReceive reads it so video buttons appear
    /// only on unopened cards.
    /// </summary>
    int[] isReceive = new int[3];
    CupData _cupData;
    /// <summary>
    /// Indices of cup entries not yet drawn, filled in Start and kept in ascending order as entries
    /// are removed.
    /// </summary>
    List<int> _listTam = new List<int>();
    public StageInfo _stageInfo;
    public int typeItem;
    int levelID, idColor;
    /// <summary>
    /// Stays -1 unless GetType receives item type 0 or 2.
    /// </summary>
    int heroID = -1;
    float randomColor;
    ItemController itemGet;
    public SetDataItemsInGame _SetIt;
    int countId;
    int idOpenCardVideo;
    void Start()
    {
        btnOK.SetActive(false);
        string nameCup = "easy";
        switch ((int)GameManager.key_EasyHardHelll)
        {
            case 0:
                nameCup = "easy";
                _cupData = JsonUtility.FromJson<CupData>(_stageInfo.cupData);
                break;
            case 1:
                nameCup = "hard";
                _cupData = JsonUtility.FromJson<CupData>(_stageInfo.cupDataHard);
                break;
            case 2:
                nameCup = "hell";
                _cupData = JsonUtility.FromJson<CupData>(_stageInfo.cupDataHell);
                break;
        }
        for (int i = 0; i < allHideCard.Length; i++)
        {
            allHideCard[i].SetActive(false);
            _listTam.Add(i);
        }

        DarkTonic.MasterAudio.MasterAudio.FireCustomEvent("CollectCup", transform, true);
        // The Spine cup is created only after the placeholder finishes its 0.5 s linear move to
        // the centre.
        CupFake.transform.DOLocalMove(Vector3.zero, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
        {
            InstanceSkeletonCup();

        });
        BGMo.DOFade(0.4f, 0.5f).SetEase(Ease.Linear);
    }
    void InstanceSkeletonCup()
    {
        Destroy(CupFake);
        _skeletonCup = Instantiate(skeletonCup);
        _skeletonCup.transform.SetParent(transform);
        _skeletonCup.transform.localScale = Vector3.one;
        _skeletonCup.transform.localPosition = Vector3.zero;
        // Removes the Spine cup when its animation completes; the break effect and cards have
        // already been started by its event.
        _skeletonCup.GetComponent<SkeletonGraphic>().AnimationState.Complete += delegate
        {
            Destroy(_skeletonCup.gameObject);
        };
        // Any event fired by the cup animation triggers the break effect and the card deal.
        _skeletonCup.GetComponent<SkeletonGraphic>().AnimationState.Event += delegate
        {
            InstanceBreakCup();
        };
    }


    void InstanceBreakCup()
    {

        GameObject CupBroken = Instantiate(particleCupBroken);
        CupBroken.transform.SetParent(transform);
        CupBroken.transform.localPosition = Vector3.zero;
        // Particles are scaled by 150 to show at UI scale and are removed after 2.5 s.
        CupBroken.transform.localScale = new Vector3(150, 150, 150);
        Destroy(CupBroken, 2.5f);
        StartCoroutine(ShowCard());
    }
    IEnumerator ShowCard()
    {
        for (int i = 0; i < card.Length; i++)
        {

            yield return new WaitForSeconds(0.1f);
            // Cards are dealt 0.1 s apart to x = -600, 0 and 600 for i = 0, 1, 2, each with a 0.3
            // s move plus a shrink-and-back yoyo.
            card[i].transform.DOLocalMove(new Vector3(-600 + 600 * i, 50, 0), 0.3f).SetEase(Ease.OutBack).OnComplete(() =>
             {
                 ScaleCardMove();
             });
             card[i].transform.DOScale(0.95f,0.3f).SetEase(Ease.OutQuad).SetLoops(2,LoopType.Yoyo);
         
        }
    }
    /// <summary>
    /// Uses its own counter rather than the loop index, so each finished move scales up the next
    /// card in turn; this matches because all moves share one duration and start in order.
    /// </summary>
    void ScaleCardMove()
    {
        card[countId].transform.DOScale(Vector3.one, 1).SetEase(Ease.OutBounce);
        countId++;
    }
    public void OnclickOpenCard(int id)
    {
        DarkTonic.MasterAudio.MasterAudio.FireCustomEvent("OpenCard", transform, true);
        // RandomBonusCup must run first because OpenCard reads the idBonusCup it sets; setting
        // isReceive before CalculateReceive keeps this card out of the video offers.
        RandomBonusCup(id);
        isReceive[id] = 1;
        CalculateReceive();
        // Disabling raycasts stops the same card from being opened twice.
        card[id].raycastTarget = false;
        OpenCard(id, _cupData.cup[idBonusCup].type);
    }
    void RandomBonusCup(int id)
    {
        // This local is the 0–99 roll; this.value below is the field that holds the reward amount.
        int value = Random.Range(0, 100);
        // With three entries left, rolls 0–44 give entry 0, 45–89 entry 1, and 90–99 entry 2.
        if (_listTam.Count == 3)
        {
            if (value < 45)
            {
                idBonusCup = 0;
            }
            else if (value < 90)
            {
                idBonusCup = 1;
            }
            else
            {
                idBonusCup = 2;
            }
        }
        else if (_listTam.Count == 2)
        {
            // With two left, ascending order puts entry 2 second when it is present, so it wins
            // only on rolls 90–99 (10%) and the other entry gets 90%; without entry 2 the split is
            // 50/50.
            bool isBoom = false;
            for (int i = 0; i < 2; i++)
            {
                if (_listTam[i] == 2)
                {
                    isBoom = true;
                }
            }
            if (isBoom)
            {
                if (value < 90)
                {
                    idBonusCup = _listTam[0];
                }
                else
                {
                    idBonusCup = _listTam[1];
                }
            }
            else
            {
                if (value < 50)
                {
                    idBonusCup = _listTam[0];
                }
                else
                {
                    idBonusCup = _listTam[1];
                }
            }
        }
        else if (_listTam.Count == 1)
        {
            idBonusCup = _listTam[0];
        }
        // Removing the drawn entry gives each card a different entry.
        _listTam.Remove(idBonusCup);

        // Types 0–3 scale with difficulty and are truncated, e.g. 100 becomes 120 on hard; on easy
        // and for types 4 and above the stored value is used unchanged.
        if (_cupData.cup[idBonusCup].type < 4)
        {
            switch ((int)GameManager.key_EasyHardHelll)
            {
                case 0:

                    this.value = _cupData.cup[idBonusCup].value;
                    break;
                case 1:

                    this.value = (int)(_cupData.cup[idBonusCup].value * 1.2f);
                    break;
                case 2:
                    this.value = (int)(_cupData.cup[idBonusCup].value * 1.4f);
                    break;
            }
        }
        else
        {
            this.value = _cupData.cup[idBonusCup].value;
        }
        // Types 0–3 add to the coin, gem, energy and stone totals, and 4 and 5 to the two
        // MaterialCondition slots; other types credit nothing here.
        switch (_cupData.cup[idBonusCup].type)
        {
            case 0:
                GameManager.totalCoin += (int)this.value;
                break;
            case 1:
                GameManager.totalGem += (int)this.value;
                break;
            case 2:
                GameManager.totalEnergy += (int)this.value;
                break;
            case 3:
                GameManager.totalStone += (int)this.value;
                break;
            case 4:
                GameManager.MaterialCondition[0] += (int)this.value;
                break;
            case 5:
                GameManager.MaterialCondition[1] += (int)this.value;
                break;
        }
        if (_cupData.cup[idBonusCup].type < 6)
        {
            IconBonus[id].sprite = spriteBonus[_cupData.cup[idBonusCup].type];
            IconBonus[id].SetNativeSize();
            textBonus[id].text = this.value.ToString();
            if (_cupData.cup[idBonusCup].type >= 4)
            {
                // Material icons (types 4 and 5) are drawn at 2.5 times native size.
                IconBonus[id].gameObject.transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
            }
        }
        else
        {
            // Types 6 and above show the sprite of the item held in itemGet, with a count of 1.
            Sprite spriteIt = Resources.Load<Sprite>("ImageItem/" + itemGet.nameImage);
            IconBonus[id].sprite = spriteIt;
            IconBonus[id].SetNativeSize();
            IconBonus[id].gameObject.transform.localScale = new Vector3(2.2f, 2.2f, 2.2f);
            textBonus[id].text = "1";
        }

    }

    /// <summary>
    /// Stores the item parameters and immediately adds a generated item to the bag.
    /// </summary>
    void GetType(int _type, int _levelID, int _idHr, int _idcolor)
    {
        typeItem = _type;
        levelID = _levelID;
        idColor = _idcolor;
        if (typeItem == 0 || typeItem == 2)
        {
            heroID = _idHr;
        }
        AddItemToList();
    }
    /// <summary>
    /// Builds the item from DataController's template with stats rolled by _SetIt, numbers it with
    /// GameManager.countList and passes the bag's count before the Add, which is the index the item
    /// lands at; countList is then incremented for the next item.
    /// </summary>
    public void AddItemToList()
    {
        itemGet = DataController.GetInfoItemBytype(typeItem, levelID, idColor, heroID);
        ItemController newIt;
        _SetIt.RandomStatItem(itemGet);
        newIt = ItemController.Create((int)GameManager.countList, typeItem, levelID, idColor, heroID, 0, itemGet.requied, -1, DataController.ItemBags.Count, itemGet.nameImage, _SetIt.HP, _SetIt.ATK, _SetIt.Armor, _SetIt.AntiMagic, _SetIt.Speed, _SetIt.AtkSpeed, _SetIt.Dodge, _SetIt.Crit, _SetIt.CritDamage, _SetIt.subHP, _SetIt.subATK, _SetIt.subArmor, _SetIt.subAntiMagic, _SetIt.subSpeed, _SetIt.subAtkSpeed, _SetIt.subDodge, _SetIt.subCrit, "0", "0", "0", "0", "0", "0", "0", "0", itemGet.priceUp, itemGet.priceUpGem, itemGet.priceSell, _SetIt.idSubStat, _SetIt.idSubStat2, _SetIt.idSpecial, _SetIt.percentSpecial, "0", "0", 0, 0);
        DataController.ItemBags.Add(newIt);
        GameManager.countList++;
    }
    void CalculateReceive()
    {
        countReceive++;
        // On the second opening every card locks; once the tutorial is past step 8, unopened cards
        // get a video button, and OK appears a second later.
        if (countReceive == 2)
        {
            for (int i = 0; i < card.Length; i++)
            {
                card[i].raycastTarget = false;
            }
            if ((int)GameManager.Tutorial > 8)
            {
                for (int i = 0; i < 3; i++)
                {
                    if (isReceive[i] != 1)
                    {
                        btnvideo[i].SetActive(true);
                    }
                }
            }

            Invoke("ShowBtn", 1);
        }
        else if (countReceive > 2)
        {
            for (int i = 0; i < 3; i++)
            {
                btnvideo[i].SetActive(false);
            }
        }
        // Each opening marks this stage's bonus as collected for the current difficulty.
        switch ((int)GameManager.key_EasyHardHelll)
        {
            case 0:
                GameManager.bonusEasy[curstage] = 1;
                break;
            case 1:
                GameManager.bonusHard[curstage] = 1;
                break;
            case 2:
                GameManager.bonusHell[curstage] = 1;
                break;
        }
        // Opening a card during tutorial step 4 advances the tutorial to step 5.
        if ((int)GameManager.Tutorial == 4)
        {
            GameManager.Tutorial = 5;
            GameManager.TutorialNoSave = 10;
        }

    }

    public void OnclickOk()
    {
        // Notifies the stage window, if one was assigned, before this screen destroys itself.
        if (_WindowStage != null)
        {
            _WindowStage.GetComponent<WindowStageController>().AfterCollectBonus();
        }
        Destroy(gameObject);
    }

    void OpenCard(int id, int _idBonus)
    {
        // Squeezing X to 0.2 while stretching Y to 1.2 over 0.25 s forms the first half of a flip;
        // RotateSmooth then swaps the face and restores the scale.
        card[id].gameObject.transform.DOScaleX(0.2f, 0.25f).OnComplete(() =>
        {
            RotateSmooth(id, _idBonus);
        });
        card[id].gameObject.transform.DOScaleY(1.2f, 0.25f);


    }
    void RotateSmooth(int id, int _idBonus)
    {
        allHideCard[id].SetActive(true);
        // _idBonus is the entry type; type 1, the gem reward, gets the gem card face.
        if (_idBonus == 1)
        {
            card[id].sprite = spriteCardGem;
        }
        else
        {
            card[id].sprite = spriteCardShow;
        }
        card[id].gameObject.transform.DOScaleX(1f, 0.2f);
        card[id].gameObject.transform.DOScaleY(1f, 0.7f).SetEase(Ease.OutBack);
    }
    void ShowBtn()
    {
        btnOK.SetActive(true);
    }

    public void WatchVideo(int id)
    {
        // Remembers which card the video is for; OpenCardVideo later opens that card through the
        // normal path.
        idOpenCardVideo = id;
        AdsVideoController.ShowAds();
    }

    public void OpenCardVideo()
    {
        OnclickOpenCard(idOpenCardVideo);
    }
}
