/*
 * Shows a summoned hero card using a quality index and hero id passed in by the caller. Unlike the
 * library card, it does not read ownership or HeroInfo.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardSummon : MonoBehaviour
{
    public GameObject[] QualityBAS;

    public Image ImageHero;

    public Image Medal;

    public Text textNameHero;

    public Sprite[] spriteHero;

    public Sprite[] spriteMedal;

    public int type;

    private void Start()
    {
    }

    public void SetCard(int _idQuality, int _idHero)
    {
        // Only the frame whose index equals _idQuality stays active; a quality outside the array
        // hides every frame.
        this.SetQualityBAS(_idQuality);
        this.SetImageAndNameHero(_idHero);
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

    private void SetImageAndNameHero(int _idHr)
    {
        this.ImageHero.sprite = this.spriteHero[_idHr];
        this.ImageHero.SetNativeSize();
        // The medal sprite is chosen by the hero's medal id, not by the hero id.
        this.Medal.sprite = this.spriteMedal[(int)GameManager.idMedalHeroes[_idHr]];
        this.Medal.SetNativeSize();
        this.textNameHero.text = GameManager.nameAllheroes[_idHr];
    }
}
