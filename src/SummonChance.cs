/*
 * Pops up the summon-odds board, scaling it from 0.3 to full size over half a second, and fills
 * one row per hero with its name and its normal, rare and mythical percentages. Back shrinks the
 * board over 0.25 seconds and destroys the whole popup when the tween completes.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class SummonChance : MonoBehaviour
{
    public GameObject board;

    public Text[] _textNameHero;

    public Text[] _textpercentNormal;

    public Text[] _textpercentRare;

    public Text[] _textpercentMythical;

    /// <summary>
    /// The three tables are indexed by hero id alongside GameManager.nameAllheroes and hold seven
    /// entries each. _textNameHero may therefore have at most seven rows, and each percentage text
    /// array needs at least as many entries as it has.
    /// </summary>
    private string[] percentNormalAllHeroes = new string[]
    {
        "15%",
        "15%",
        "15%",
        "15%",
        "14.9%",
        "14.9%",
        "0%"
    };

    private string[] percentRareAllHeroes = new string[]
    {
        "0%",
        "0%",
        "0%",
        "3%",
        "3%",
        "3%",
        "0%"
    };

    private string[] percentMythicalAllHeroes = new string[]
    {
        "0%",
        "0%",
        "0%",
        "0%",
        "0%",
        "0%",
        "1.2%"
    };

    private void Start()
    {
        this.board.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
        this.board.transform.DOScale(1f, 0.5f).SetEase(Ease.Linear);
        this.SetChanceSummonAndName();
    }

    public void OnclickBack()
    {
        // Destruction waits for OnComplete so that the shrink finishes first.
        this.board.transform.DOScale(0.3f, 0.25f).SetEase(Ease.Linear).OnComplete(new TweenCallback(this.DestroyObj));
    }

    private void DestroyObj()
    {
        UnityEngine.Object.Destroy(base.gameObject);
    }

    public void SetChanceSummonAndName()
    {
        for (int i = 0; i < this._textNameHero.Length; i++)
        {
            this._textNameHero[i].text = GameManager.nameAllheroes[i];
            this._textpercentNormal[i].text = this.percentNormalAllHeroes[i];
            this._textpercentRare[i].text = this.percentRareAllHeroes[i];
            this._textpercentMythical[i].text = this.percentMythicalAllHeroes[i];
        }
    }
}
