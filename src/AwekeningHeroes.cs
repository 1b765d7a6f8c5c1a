/*
 * Drives the hero evolve screen. Selecting a hero loads its HeroInfo, switches both Spine
 * skeletons to the skin for its quality, and fills the name, level, quality badge and material
 * cost rows. Costs come from five parallel jagged tables, indexed first by quality and then by
 * levelQuality. OnclickTransform checks these costs and deducts them from the GameManager totals
 * and from the hero's own soul count. Raising levelQuality past 5 at quality 0 or 1 awakens the
 * hero to the next quality and refreshes the library cards. The selected hero and its HeroInfo are
 * kept in fields, so OnclickHeroes must run before any other refresh or purchase.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using I2.Loc;
using Spine;
using Spine.Unity;
using System;
using UnityEngine;
using UnityEngine.UI;

public class AwekeningHeroes : MonoBehaviour
{
    /// <summary>
    /// Indexed by tab id together with btnOFF and systemAllEvolveInfo. OnclickTabEvolveAndInfo
    /// touches indices 0 and 1 of each, so all three arrays need at least two entries.
    /// </summary>
    public GameObject[] btnOn;

    public GameObject[] btnOFF;

    public GameObject[] systemAllEvolveInfo;

    /// <summary>
    /// Holds one badge per quality value; only the entry whose index equals the hero's quality is
    /// left active.
    /// </summary>
    public GameObject[] Quality;

    public GameObject bgSoulHero;

    public GameObject ancientToken;

    public GameObject _effectUpgrade;

    public GameObject _effectAwaken;

    private int idHr;

    /// <summary>
    /// Skin index from 0 to 2 previewed on the small skeleton. It is reset to the hero's quality
    /// whenever a hero is loaded and is then moved by the arrow buttons.
    /// </summary>
    private int countSkin;

    public Text textNameHero;

    public Text textLevelHero;

    public Text textGold;

    public Text textBtnAwaken;

    public Text[] textNumberMaterial;

    public Image imageSoulHero;

    public Image imageFragmentHero;

    public Image[] imagebgMaterial;

    public Sprite[] spriteBgMaterialSoulHero;

    private HeroInfo _InfoHero;

    /// <summary>
    /// Rich-text colour for the '+n' name suffix, indexed by quality, so quality must stay within
    /// 0..2.
    /// </summary>
    private string[] colorQuality = new string[]
    {
        "#FFFFFF",
        "#00F3FF",
        "#53FF56"
    };

    /// <summary>
    /// Each cost table has one row per quality and one column per levelQuality. Rows 0 and 1 hold
    /// six columns because those qualities awaken after level 5. Row 2 holds ten, matching the
    /// levelQuality &lt; 10 cap. A zero entry means that material is not needed at that step, and
    /// its row is blanked.
    /// </summary>
    private int[][] priceAncientToken = new int[][]
    {
        new int[]
        {
            0,
            0,
            3,
            7,
            10,
            25
        },
        new int[]
        {
            33,
            38,
            45,
            59,
            74,
            155
        },
        new int[]
        {
            61,
            85,
            100,
            127,
            146,
            195,
            239,
            359,
            650,
            1050
        }
    };

    private int[][] priceFragment = new int[][]
    {
        new int[]
        {
            0,
            0,
            2,
            4,
            5,
            10
        },
        new int[]
        {
            5,
            10,
            12,
            15,
            17,
            30
        },
        new int[]
        {
            35,
            41,
            47,
            53,
            59,
            64,
            69,
            74,
            85,
            112
        }
    };

    private int[][] priceSoulStone = new int[][]
    {
        new int[]
        {
            15,
            35,
            40,
            47,
            52,
            80
        },
        new int[]
        {
            44,
            50,
            63,
            74,
            88,
            159
        },
        new int[]
        {
            150,
            200,
            255,
            350,
            423,
            475,
            592,
            675,
            790,
            1500
        }
    };

    /// <summary>
    /// Cost in the selected hero's own soul, deducted from HeroInfo.soul rather than from a
    /// GameManager total.
    /// </summary>
    private int[][] priceSoulHeroes = new int[][]
    {
        new int[]
        {
            0,
            0,
            0,
            0,
            0,
            5
        },
        new int[]
        {
            0,
            0,
            0,
            0,
            0,
            50
        },
        new int[]
        {
            5,
            9,
            13,
            17,
            21,
            25,
            29,
            33,
            37,
            41
        }
    };

    /// <summary>
    /// Gold cost. It is checked against GameManager.totalCoin separately from the other materials
    /// in checkCraft.
    /// </summary>
    private int[][] priceGoldUp = new int[][]
    {
        new int[]
        {
            500,
            1000,
            2722,
            3340,
            4224,
            5500
        },
        new int[]
        {
            6255,
            7460,
            8300,
            9500,
            11999,
            13000
        },
        new int[]
        {
            12255,
            13760,
            15302,
            17321,
            18219,
            19600,
            21225,
            23320,
            25000,
            28220
        }
    };

    public LibraryHeroes _libHero;

    public CardLibrary[] _allCard;

    public SkeletonGraphic _skeletonBig;

    public SkeletonGraphic _skeletonSmall;

    public SystemAwekening _systemAwekening;

    private void Start()
    {
        // The hero to open is handed over through SystemAwekening. Selecting it here fills every
        // panel before the first tab is shown.
        this.idHr = this._systemAwekening.idHr;
        this.OnclickHeroes(this.idHr);
        this.OnclickTabEvolveAndInfo(0);
        this.SetPos();
    }

    private void SetPos()
    {
        // Assumes _allCard[i] is the card for hero i. Each unowned card is pushed to the end in
        // ascending id order, so owned heroes come first and unowned ones keep their relative
        // order. For example, with heroes 1 and 3 unowned, the order becomes 0, 2, 4, ..., 1, 3.
        for (int i = 0; i < this._allCard.Length; i++)
        {
            if (GameManager.levelHero[i] <= 0)
            {
                this._allCard[i].transform.SetAsLastSibling();
            }
        }
    }

    public void OnclickTabEvolveAndInfo(int id)
    {
        // Only two tabs exist; an id outside 0..1 turns both of them off.
        for (int i = 0; i < 2; i++)
        {
            if (i == id)
            {
                this.btnOn[i].SetActive(true);
                this.btnOFF[i].SetActive(false);
                this.systemAllEvolveInfo[i].SetActive(true);
            }
            else
            {
                this.btnOn[i].SetActive(false);
                this.btnOFF[i].SetActive(true);
                this.systemAllEvolveInfo[i].SetActive(false);
            }
        }
    }

    public void OnclickHeroes(int _idHero)
    {
        this.idHr = _idHero;
        // Every setter below reads _InfoHero, and SetSkeletonHero also resets countSkin, so this
        // load has to come first.
        this._InfoHero = DataController.GetHeroByID(this.idHr);
        this.SetSkeletonHero();
        this.SetImageQuality();
        this.SettextHero();
        this.SetMaterial();
    }

    private void SetImageQuality()
    {
        for (int i = 0; i < this.Quality.Length; i++)
        {
            if (i == this._InfoHero.quality)
            {
                this.Quality[i].SetActive(true);
            }
            else
            {
                this.Quality[i].SetActive(false);
            }
        }
    }

    private void SetSkeletonHero()
    {
        this.countSkin = this._InfoHero.quality;
        // The skeleton asset is loaded by hero id from Resources, and the same asset is assigned
        // to both the big and the small view.
        SkeletonDataAsset skeletonDataAsset = (SkeletonDataAsset)Resources.Load("SkeletonHero/" + this.idHr);
        this._skeletonBig.skeletonDataAsset = skeletonDataAsset;
        this.SetQualityAnimation(this._skeletonBig);
        this._skeletonSmall.skeletonDataAsset = skeletonDataAsset;
        this.SetQualityAnimation(this._skeletonSmall);
    }

    private void SetQualityAnimation(SkeletonGraphic skeletonHr)
    {
        // Qualities 0, 1 and 2 map to skins 'set 1' to 'set 3'; any other value keeps the previous
        // initialSkinName.
        switch (this.countSkin)
        {
            case 0:
                skeletonHr.initialSkinName = "set 1";
                break;
            case 1:
                skeletonHr.initialSkinName = "set 2";
                break;
            case 2:
                skeletonHr.initialSkinName = "set 3";
                break;
        }
        // Reinitialising is what applies the new skin. The world transform and mesh are then
        // rebuilt so the change shows in the same frame.
        skeletonHr.Initialize(true);
        skeletonHr.Skeleton.UpdateWorldTransform();
        skeletonHr.UpdateMesh();
    }

    /// <summary>
    /// The arrows browse skins 0 to 2 on the small skeleton only, so a later quality can be
    /// previewed while the big skeleton keeps the hero's real skin.
    /// </summary>
    public void OnclickArrowRight()
    {
        if (this.countSkin < 2)
        {
            this.countSkin++;
            this.SetSkin();
        }
    }

    public void OnclickArrowLeft()
    {
        if (this.countSkin > 0)
        {
            this.countSkin--;
            this.SetSkin();
        }
    }

    private void SetSkin()
    {
        this.SetQualityAnimation(this._skeletonSmall);
    }

    private void SetMaterial()
    {
        this.SetTextBtnAwaken();
        // Soul art is indexed by hero id, while the fragment art and count use the medal id looked
        // up in GameManager.idMedalHeroes.
        this.imageSoulHero.sprite = this._systemAwekening.spriteSoulHeroes[this.idHr];
        this.imageSoulHero.SetNativeSize();
        this.imageFragmentHero.sprite = this._systemAwekening.spriteFragment[(int)GameManager.idMedalHeroes[this.idHr]];
        this.imageFragmentHero.SetNativeSize();
        // Below the cap, each row shows 'have/need', white when there is enough and red when
        // short. For example, quality 0 at level 2 needs 2722 gold and 40 stone, so holding 30
        // stone renders '<color=red>30</color>/40'.
        if (this._InfoHero.levelQuality < 10)
        {
            this.textGold.text = this.priceGoldUp[(int)this._InfoHero.quality][(int)this._InfoHero.levelQuality].ToString();
            this.textNumberMaterial[0].text = ((int)GameManager.totalStone >= this.priceSoulStone[(int)this._InfoHero.quality][(int)this._InfoHero.levelQuality] ? "<color=white>" : "<color=red>") + GameManager.totalStone + "</color>/" + this.priceSoulStone[(int)this._InfoHero.quality][(int)this._InfoHero.levelQuality];
            // A row with zero cost is blanked and given the second background sprite. At quality
            // 0, levels 0 and 1, both the ancient token and fragment rows are hidden this way.
            if (this.priceAncientToken[(int)this._InfoHero.quality][(int)this._InfoHero.levelQuality] > 0)
            {
                this.textNumberMaterial[1].text = ((int)GameManager.totalAncientToken >= this.priceAncientToken[(int)this._InfoHero.quality][(int)this._InfoHero.levelQuality] ? "<color=white>" : "<color=red>") + GameManager.totalAncientToken + "</color>/" + this.priceAncientToken[(int)this._InfoHero.quality][(int)this._InfoHero.levelQuality];
                this.imagebgMaterial[1].sprite = this.spriteBgMaterialSoulHero[0];
                this.ancientToken.SetActive(true);
            }
            else
            {
                this.textNumberMaterial[1].text = string.Empty;
                this.imagebgMaterial[1].sprite = this.spriteBgMaterialSoulHero[1];
                this.ancientToken.SetActive(false);
            }
            if (this.priceFragment[(int)this._InfoHero.quality][(int)this._InfoHero.levelQuality] > 0)
            {
                this.textNumberMaterial[2].text = (GameManager.MaterialFragment[(int)GameManager.idMedalHeroes[this.idHr]] >= this.priceFragment[(int)this._InfoHero.quality][(int)this._InfoHero.levelQuality] ? "<color=white>" : "<color=red>") + GameManager.MaterialFragment[(int)GameManager.idMedalHeroes[this.idHr]] + "</color>/" + this.priceFragment[(int)this._InfoHero.quality][(int)this._InfoHero.levelQuality];
                this.imagebgMaterial[2].sprite = this.spriteBgMaterialSoulHero[0];
                this.imageFragmentHero.gameObject.SetActive(true);
            }
            else
            {
                this.textNumberMaterial[2].text = string.Empty;
                this.imagebgMaterial[2].sprite = this.spriteBgMaterialSoulHero[1];
                this.imageFragmentHero.gameObject.SetActive(false);
            }
            // Soul is asked for at every step of quality 2, but only in the last column, the
            // awakening step, of qualities 0 and 1.
            if (this.priceSoulHeroes[(int)this._InfoHero.quality][(int)this._InfoHero.levelQuality] > 0)
            {
                this.bgSoulHero.SetActive(true);
                this.textNumberMaterial[3].text = (this._InfoHero.soul >= this.priceSoulHeroes[(int)this._InfoHero.quality][(int)this._InfoHero.levelQuality] ? "<color=white>" : "<color=red>") + this._InfoHero.soul + "</color>/" + this.priceSoulHeroes[(int)this._InfoHero.quality][(int)this._InfoHero.levelQuality];
                this.imagebgMaterial[3].sprite = this.spriteBgMaterialSoulHero[0];
            }
            else
            {
                this.textNumberMaterial[3].text = string.Empty;
                this.bgSoulHero.SetActive(false);
                this.imagebgMaterial[3].sprite = this.spriteBgMaterialSoulHero[1];
            }
        }
        else
        {
            // At levelQuality 10 or more there is no next cost, so the gold field shows the
            // localized max label and each material shows only the amount held.
            this.textGold.text = ScriptLocalization.Get("UIText/txt_AUI_Max", true, 0, true, false, null, null);
            for (int i = 0; i < this.imagebgMaterial.Length; i++)
            {
                this.imagebgMaterial[i].sprite = this.spriteBgMaterialSoulHero[0];
            }
            this.textNumberMaterial[0].text = GameManager.totalStone.ToString();
            this.textNumberMaterial[1].text = GameManager.totalAncientToken.ToString();
            this.textNumberMaterial[2].text = GameManager.MaterialFragment[GameManager.idMedalHeroes[this.idHr]].ToString();
            this.textNumberMaterial[3].text = this._InfoHero.soul.ToString();
        }
    }

    private void SettextHero()
    {
        // Unowned heroes have a level of 0 or less, but the label always shows at least 1.
        int num = GameManager.levelHero[this.idHr];
        if (num < 1)
        {
            num = 1;
        }
        this.textLevelHero.text = ScriptLocalization.Get("UIText/txt_AUI_Level", true, 0, true, false, null, null) + num.ToString();
        // Name keys are 1-based, so hero 0 uses Hero_name1. The '+n' suffix in the quality colour
        // is added only once levelQuality is above 0.
        this.textNameHero.text = ScriptLocalization.Get("HeroDescription/Hero_name" + (this.idHr + 1), true, 0, true, false, null, null) + "<color=" + this.colorQuality[(int)this._InfoHero.quality] + ">" + ((this._InfoHero.levelQuality > 0) ? ("+" + this._InfoHero.levelQuality) : string.Empty) + "</color>";
    }

    /// <summary>
    /// Checks run in this order: the hero is owned (notice 20), it is below the level cap
    /// (otherwise nothing happens), there is enough gold (notice 6), and there is enough of every
    /// other material (notice 16). All five costs are then deducted, even those that are zero, and
    /// levelQuality rises by one.
    /// </summary>
    public void OnclickTransform()
    {
        if (GameManager.levelHero[this.idHr] > 0)
        {
            if (this._InfoHero.levelQuality < 10)
            {
                if ((int)GameManager.totalCoin >= this.priceGoldUp[(int)this._InfoHero.quality][(int)this._InfoHero.levelQuality])
                {
                    if (this.checkCraft())
                    {
                        GameManager.totalCoin -= this.priceGoldUp[(int)this._InfoHero.quality][(int)this._InfoHero.levelQuality];
                        GameManager.totalAncientToken -= this.priceAncientToken[(int)this._InfoHero.quality][(int)this._InfoHero.levelQuality];
                        GameManager.totalStone -= this.priceSoulStone[(int)this._InfoHero.quality][(int)this._InfoHero.levelQuality];
                        GameManager.MaterialFragment[(int)GameManager.idMedalHeroes[this.idHr]] -= this.priceFragment[(int)this._InfoHero.quality][(int)this._InfoHero.levelQuality];
                        this._InfoHero.soul -= this.priceSoulHeroes[(int)this._InfoHero.quality][(int)this._InfoHero.levelQuality];
                        this._InfoHero.levelQuality += 1;
                        // Qualities 0 and 1 play an effect on every step, while quality 2 only
                        // levels up. For example, quality 0 at level 5 pays 5500 gold, 80 stone,
                        // 25 ancient token, 10 fragment and 5 soul. levelQuality then becomes 6,
                        // and the hero awakens to quality 1 at level 0.
                        if ((int)this._InfoHero.quality < 2)
                        {
                            if ((int)this._InfoHero.levelQuality > 5)
                            {
                                // The effect is parented to the small skeleton, centred at unit
                                // scale, and destroyed after one second.
                                GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this._effectAwaken, this._skeletonSmall.transform);
                                gameObject.transform.localPosition = Vector3.zero;
                                gameObject.transform.localScale = Vector3.one;
                                UnityEngine.Object.Destroy(gameObject, 1f);
                                this._InfoHero.quality += 1;
                                this._InfoHero.levelQuality = 0;
                                // A change of quality alters the card frame, the skeleton skin and
                                // the library grid, so all three are refreshed here before the
                                // shared text, badge and cost refresh below.
                                this.SetCard(this.idHr);
                                this.SetSkeletonHero();
                                this._libHero.SetAllCard();
                            }
                            else
                            {
                                GameObject gameObject2 = UnityEngine.Object.Instantiate<GameObject>(this._effectUpgrade, this._skeletonSmall.transform);
                                gameObject2.transform.localPosition = Vector3.zero;
                                gameObject2.transform.localScale = Vector3.one;
                                UnityEngine.Object.Destroy(gameObject2, 1f);
                            }
                        }
                        // Runs after every successful purchase so that the next level's costs and
                        // button label are shown.
                        this.SettextHero();
                        this.SetImageQuality();
                        this.SetMaterial();
                    }
                    else
                    {
                        this._systemAwekening.ShowNotifice(16);
                    }
                }
                else
                {
                    this._systemAwekening.ShowNotifice(6);
                }
            }
        }
        else
        {
            this._systemAwekening.ShowNotifice(20);
        }
    }

    public void OnclickShowInfoAncient()
    {
        // Material info ids: 0 is the ancient token, 1 is a fragment keyed by medal id, and 2 is a
        // hero soul keyed by hero id. MaterialAwekening uses the same codes.
        this._systemAwekening.ShowInfoMateral(0, 0);
    }

    public void OnclickShowInfoFragment()
    {
        this._systemAwekening.ShowInfoMateral(1, (int)GameManager.idMedalHeroes[this.idHr]);
    }

    public void OnclickShowSoulHero()
    {
        this._systemAwekening.ShowInfoMateral(2, this.idHr);
    }

    private bool checkCraft()
    {
        bool result = true;
        // Gold is not checked here, because OnclickTransform tests it first. Any single shortfall
        // fails the whole check.
        if ((int)GameManager.totalAncientToken < this.priceAncientToken[(int)this._InfoHero.quality][(int)this._InfoHero.levelQuality] || (int)GameManager.totalStone < this.priceSoulStone[(int)this._InfoHero.quality][(int)this._InfoHero.levelQuality] || (int)GameManager.MaterialFragment[(int)GameManager.idMedalHeroes[this.idHr]] < this.priceFragment[(int)this._InfoHero.quality][(int)this._InfoHero.levelQuality] || this._InfoHero.soul < this.priceSoulHeroes[(int)this._InfoHero.quality][(int)this._InfoHero.levelQuality])
        {
            result = false;
        }
        return result;
    }

    private void SetTextBtnAwaken()
    {
        // The label reads Awaken exactly at level 5 of quality 0 or 1, the step after which
        // OnclickTransform raises quality.
        if (this._InfoHero.quality < 2 && this._InfoHero.levelQuality == 5)
        {
            this.textBtnAwaken.text = ScriptLocalization.Get("UIText/txt_Button_Awaken", true, 0, true, false, null, null);
        }
        else
        {
            this.textBtnAwaken.text = ScriptLocalization.Get("UIText/txt_Button_Upgrade", true, 0, true, false, null, null);
        }
    }

    public void SetCard(int id)
    {
        // Refreshes this view's card for the hero, relying on _allCard being ordered by hero id.
        this._allCard[id].SetCard();
    }
}
