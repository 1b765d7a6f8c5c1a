/*
 * Shows one hero card in the library and awakening grids: the frame for the hero's current
 * quality, plus portrait, medal, name and level, with unowned heroes greyed out. SetCard rereads
 * the hero from DataController on each call, so calling it again after an awakening updates the
 * frame. Clicks pass the card's idHero either to LibraryHeroes, which opens hero details, or to
 * AwekeningHeroes, which selects the hero.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardLibrary : MonoBehaviour
{
    public int idHero;

    public GameObject[] QualityBAS;

    public Image ImageHero;

    public Image Medal;

    public Text textNameHero;

    public Text textLevel;

    public Material _materialGray;

    public LibraryHeroes _libHeroes;

    public AwekeningHeroes _awekening;

    public Sprite[] spriteHero;

    public Sprite[] spriteMedal;

    private void Start()
    {
        this.SetCard();
    }

    public void SetCard()
    {
        HeroInfo heroByID = DataController.GetHeroByID(this.idHero);
        // Only the frame whose index equals the quality stays active.
        this.SetQualityBAS((int)heroByID.quality);
        this.SetImageAndNameHero();
    }

    private void SetQualityBAS(int _idQlt)
    {
        for (int i = 0; i < this.QualityBAS.Length; i++)
        {
            if (i == _idQlt)
            {
                this.QualityBAS[i].SetActive(true);
            }
            else
            {
                this.QualityBAS[i].SetActive(false);
            }
        }
    }

    private void SetImageAndNameHero()
    {
        this.ImageHero.sprite = this.spriteHero[this.idHero];
        this.ImageHero.SetNativeSize();
        this.Medal.sprite = this.spriteMedal[(int)GameManager.idMedalHeroes[this.idHero]];
        this.Medal.SetNativeSize();
        this.textNameHero.text = GameManager.nameAllheroes[this.idHero];
        // The level text is optional on some cards, which is why it is null-checked in both
        // branches.
        if (GameManager.levelHero[this.idHero] > 0)
        {
            if (this.textLevel != null)
            {
                this.textLevel.gameObject.SetActive(true);
                this.textLevel.text = I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_Level", true, 0, true, false, null, null) + GameManager.levelHero[this.idHero].ToString();
            }
        }
        else
        {
            if (this.textLevel != null)
            {
                this.textLevel.gameObject.SetActive(false);
            }
            // Enumerating a Transform yields only its direct children. The gray material therefore
            // goes on each child Image, but not on this object's own Image or on deeper
            // descendants.
            foreach (Transform transform in base.transform)
            {
                if (transform.GetComponent<Image>() != null)
                {
                    Image component = transform.GetComponent<Image>();
                    component.material = this._materialGray;
                }
            }
        }
    }

    public void OnclickMysefl()
    {
        this._libHeroes.OnclickHeroes(this.idHero);
    }

    public void OnclickInAwekening()
    {
        this._awekening.OnclickHeroes(this.idHero);
    }
}
