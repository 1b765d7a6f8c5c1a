/*
 * Runs a hero-selection board. Tapping a hero icon toggles that hero in or out of the shared
 * GameManager.heroesBattle lineup, which has three slots and uses -1 for an empty slot. After a
 * change the lineup is compacted, the picked heroes' Spine skeletons are loaded and spread
 * horizontally, and the pick markers and energy labels are redrawn. Start runs the setup steps
 * once. All state lives in GameManager statics, and CheckLeader must run before SetPosAnim and
 * SetIconPicked so that filled slots come first.
 */
using DarkTonic.MasterAudio;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PickHero : MonoBehaviour
{
    /// <summary>
    /// A value of 0 gives wide 300-unit spacing and turns on the energy labels; any other value
    /// gives 170-unit spacing and leaves the energy labels untouched.
    /// </summary>
    public int typeBoard;
    float count;
    float a;
    public GameObject[] iconPicked;
    public GameObject[] bgPicked;
    public GameObject[] heroAnim;
    public GameObject[] iconLeaderAndCom;
    public Text[] textEnergyHero;
    public Material _Gray;
    public SkeletonGraphic[] skeletonHr;
    public Image[] ImageIconHero;
    public Image[] FrameHero;
    public Image[] clipEnergyHero;      
    public WindowStageController _window;
    /// <summary>
    /// Scratch list that CheckLeader refills on each call.
    /// </summary>
    private List<int> listTamHero = new List<int>();


    // Use this for initialization
    void Start()
    {        
        count = 6f;        
        SetPosIconHeroStart();
        SetHero();        
        SetSkeletonStart();
        SetIconPicked();
        SetAnimAndPosAnim();
        SetTextEnergyHero();
    }

    void SetPosIconHeroStart()
    {        
        for (int i = 0; i < FrameHero.Length; i++)
        {
            // Heroes at level 0 or below are moved to the end of their parent's sibling order,
            // which places playable heroes ahead of them.
            if (GameManager.levelHero[i] <= 0)
            {
                FrameHero[i].transform.SetAsLastSibling();
            }
        }
    }
    /// <summary>
    /// Any tap hides the mode panel; this is skipped when no window is assigned.
    /// </summary>
    void HideboardMode()
    {
        if (_window != null)
        {
            _window.boardMode.SetActive(false);
        }
    }


    /// <summary>
    /// Example with a limit of 3: the lineup [0,2,-1] plus a tap on hero 1 fills the first free
    /// slot and gives [0,2,1]. A later tap on hero 2 clears it to [0,-1,1], and compaction then
    /// gives [0,1,-1].
    /// </summary>
    public void OnclickHero(int idHero)
    {        
        HideboardMode();
        // checkListBattle also clears the hero's slot when it finds it, so a tap on a picked hero
        // removes it and plays no voice.
        if (!checkListBattle(idHero))
        {
            PlayVoiceHero(idHero);
            if (checkNumberHeroBattle() < GameManager.maxHeroBattle)
            {
                for (int i = 0; i < GameManager.maxHeroBattle; i++)
                {
                    if (GameManager.heroesBattle[i] == -1)
                    {
                        GameManager.heroesBattle[i] = idHero;
                        SetAnimAndPosAnim();
                        break;
                    }
                }
            }
            else
            {
                // When the lineup is at its limit, the new hero overwrites the last allowed slot.
                GameManager.heroesBattle[GameManager.maxHeroBattle - 1] = idHero;
                SetAnimAndPosAnim();
            }
        }
        else
        {
            SetAnimAndPosAnim();
        }        
        SetIconPicked();
    }

    public void SetAnimAndPosAnim()
    {
        CheckLeader();
        SetPosAnim();
        SetIconPicked();
        SetTextEnergyHero();
    }

    /// <summary>
    /// Filled slots are laid out symmetrically around x = 0; the local count is the hero's index
    /// among the filled slots and hides the field of the same name.
    /// </summary>
    void SetPosAnim()
    {
        int count = 0;
        for (int i = 0; i < 3; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
            {
                heroAnim[i].SetActive(true);                
                SetSkeleton(GameManager.heroesBattle[i], i);
                RectTransform rect = heroAnim[i].GetComponent<RectTransform>();
                if (typeBoard == 0)
                {
                    // Example with typeBoard 0: two heroes land at -150 and 150, and three land at
                    // -300, 0 and 300.
                    rect.anchoredPosition = new Vector3(-150 * (checkNumberHeroBattle() - 1) + 300 * count, rect.anchoredPosition.y, 0);
                }
                else
                {
                    rect.anchoredPosition = new Vector3(-85 * (checkNumberHeroBattle() - 1) + 170 * count, rect.anchoredPosition.y, 0);
                }
                count++;
            }
            else
            {
                heroAnim[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Moves filled slots to the front in their original order and pads the rest with -1, so
    /// [-1,2,0] becomes [2,0,-1] and slot 0 holds a hero whenever one is picked.
    /// </summary>
    void CheckLeader()
    {
        listTamHero.Clear();
        for (int i = 0; i < 3; i++)
        {            
            if (GameManager.heroesBattle[i] != -1)
            {
                listTamHero.Add(GameManager.heroesBattle[i]);
            }            
        }
        for (int j = 0; j < 3; j++)
        {
            if (j < listTamHero.Count)
            {
                GameManager.heroesBattle[j] = listTamHero[j];
            }
            else
            {
                GameManager.heroesBattle[j] = -1;
            }
           
        }
    }

    /// <summary>
    /// All markers are hidden first and then shown again, because hero ids index iconPicked and
    /// bgPicked directly. An empty slot shows its placeholder only when it lies within
    /// maxHeroBattle.
    /// </summary>
    void SetIconPicked()
    {
        for (int i = 0; i < iconPicked.Length; i++)
        {
            iconPicked[i].SetActive(false);
            bgPicked[i].SetActive(false);
        }
        for (int i = 0; i < 3; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
            {
                iconPicked[GameManager.heroesBattle[i]].SetActive(true);
                bgPicked[GameManager.heroesBattle[i]].SetActive(true);
            }
            if (i < GameManager.maxHeroBattle)
            {
                if (GameManager.heroesBattle[i] != -1)
                {
                    iconLeaderAndCom[i].SetActive(false);
                }
                else
                {
                    iconLeaderAndCom[i].SetActive(true);
                }
            }
            else
            {
                iconLeaderAndCom[i].SetActive(false);
            }
        }
    }

    void SetSkeletonStart()
    {
        for (int i = 0; i < 3; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
            {
                SetSkeleton(GameManager.heroesBattle[i], i);
            }
            else
            {
                heroAnim[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Returns whether the hero was in the lineup and, as a side effect, sets its slot to -1.
    /// </summary>
    bool checkListBattle(int idHr)
    {
        bool result = false;
        for (int i = 0; i < 3; i++)
        {
            if (idHr == GameManager.heroesBattle[i])
            {
                GameManager.heroesBattle[i] = -1;
                result = true;
                break;
            }            
        }
        return result;
    }

    /// <summary>
    /// Loads the skeleton from Resources at "SkeletonHero/&lt;id&gt;". Quality 0 to 2 selects skin
    /// "set 1" to "set 3"; any other quality keeps the skin already assigned.
    /// </summary>
    public void SetSkeleton(int id, int ii)
    {
        HeroInfo infoHero = DataController.GetHeroByID(id);
        var skeletonDataAsset = Resources.Load("SkeletonHero/" + id) as SkeletonDataAsset;
        skeletonHr[ii].skeletonDataAsset = skeletonDataAsset;   
        switch (infoHero.quality)
        {
            case 0:
                skeletonHr[ii].initialSkinName = "set 1";
                break;
            case 1:
                skeletonHr[ii].initialSkinName = "set 2";
                break;
            case 2:
                skeletonHr[ii].initialSkinName = "set 3";
                break;
            default:
                break;
        }
        // The skeleton is rebuilt with the new asset and skin, then its world transform and mesh
        // are updated so the pose shows right away.
        skeletonHr[ii].Initialize(true);
        skeletonHr[ii].Skeleton.UpdateWorldTransform();
        skeletonHr[ii].UpdateMesh();
        // The slot's AnimHeroPicked starts listening and receives the id of the hero it now shows.
        skeletonHr[ii].GetComponent<AnimHeroPicked>().ListenEvent();
        skeletonHr[ii].GetComponent<AnimHeroPicked>().idHr = id;
    }
    /// <summary>
    /// Counts over the whole array length, while the other loops use a fixed 3.
    /// </summary>
    int checkNumberHeroBattle()
    {
        int count = 0;
        for (int i = 0; i < GameManager.heroesBattle.Length; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Energy is capped at curEnergy + iEnergy * (level - 1), and a higher value is written back
    /// into HeroInfo. Example: curEnergy 10, iEnergy 2 and level 3 give a cap of 14, so an energy
    /// of 20 becomes "14/14" with a fill of 1.
    /// </summary>
    public void SetTextEnergyHero()
    {
        if (typeBoard == 0)
        {
            for (int i = 0; i < textEnergyHero.Length; i++)
            {
                HeroInfo infoHero = DataController.GetHeroByID(i);
                HeroStat hs = DataController.GetStatHeroByID(i);
                if (GameManager.levelHero[i] > 0)
                {
                    if (infoHero.energy > hs.curEnergy + hs.iEnergy * (GameManager.levelHero[i] - 1))
                    {
                        infoHero.energy = hs.curEnergy + hs.iEnergy * (GameManager.levelHero[i] - 1);
                    }
                    textEnergyHero[i].text = Mathf.RoundToInt(infoHero.energy) + "/" + Mathf.RoundToInt(hs.curEnergy + hs.iEnergy * (GameManager.levelHero[i] - 1));
                    clipEnergyHero[i].fillAmount = infoHero.energy / (hs.curEnergy + hs.iEnergy * (GameManager.levelHero[i] - 1));
                }
                else
                {
                    // Heroes at level 0 or below are capped at the base curEnergy and always show
                    // a full bar.
                    if (infoHero.energy > hs.curEnergy)
                    {
                        infoHero.energy = hs.curEnergy;
                    }
                    textEnergyHero[i].text = Mathf.RoundToInt(infoHero.energy) + "/" + Mathf.RoundToInt(hs.curEnergy);
                    clipEnergyHero[i].fillAmount = 1;
                }
                
            }            
        }
    }

    public void SetHero()
    {
        for (int i = 0; i < ImageIconHero.Length; i++)
        {            
            // Heroes at exactly level 0 are grayed out and their frame stops receiving raycasts,
            // so their icon cannot be tapped.
            if (GameManager.levelHero[i] == 0)
            {
                ImageIconHero[i].material = _Gray;
                FrameHero[i].raycastTarget = false;
            }
            
        }
    }

    /// <summary>
    /// Passes a tap on lineup slot idPos to that slot's AnimHeroPicked.
    /// </summary>
    public void OnclickAnimationHero(int idPos)
    {
        HideboardMode();
        skeletonHr[idPos].gameObject.GetComponent<AnimHeroPicked>().SetAnimation();
    }

    /// <summary>
    /// Ids 0, 1 and 2 fire their own voice event; any other id plays no sound.
    /// </summary>
    void PlayVoiceHero(int Id)
    {
        switch (Id)
        {
            case 0:
                MasterAudio.FireCustomEvent("PlayKnightVoice", transform, true);
                break;
            case 1:
                MasterAudio.FireCustomEvent("PlayArcherVoice", transform, true);
                break;
            case 2:
                MasterAudio.FireCustomEvent("PlayTankerVoice", transform, true);
                break;
            default:
                break;
        }
    }
}
