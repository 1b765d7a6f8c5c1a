/*
 * Shows a pop-up that asks to spend energy bottles on one hero. Start plays a sound, bounces the
 * board in and fills the texts, so idHr, numberBottle and the references must be set before Start
 * runs. OK deducts the bottles and refills the hero, and both buttons shrink the board before
 * destroying the object.
 */
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;

public class NotificeEnergy : MonoBehaviour
{
    public GameObject Board;

    public HeroInfo _hrInfo;
    public HeroStat _hrStat;

    public int idHr;
    public int numberBottle;

    public Text textNumberUse;
    public Text textEnergy;
    public Text textTotalEnergy;

    public WindowStageController windowStageCon;
    // Start is called before the first frame update
    void Start()
    {
        MasterAudio.PlaySound("UISFX", 1, null, 0, "openDialog");
        Board.transform.localScale = Vector3.zero;
        Board.transform.DOScale(1, 0.5f).SetEase(Ease.OutBounce);
        SetText();
    }

    void SetText()
    {
        textNumberUse.text = numberBottle.ToString();
        textEnergy.text = "to recover energy of " + GameManager.nameAllheroes[idHr];
        textTotalEnergy.text = "You have: <Color=FC971F>" + GameManager.totalEnergy + "</Color>";
    }

    public void OnclickOK()
    {
        MasterAudio.PlaySound("UISFX", 1, null, 0, "eatEnergy");
        MasterAudio.PlaySound("UISFX", 1, null, 0, "closeDialog");
        GameManager.totalEnergy -= numberBottle;
        // Refills energy to the hero's level cap, which is the base plus growth for each level
        // above 1: curEnergy 10, iEnergy 2 and level 5 give 18.
        _hrInfo.energy = (int)(_hrStat.curEnergy + _hrStat.iEnergy * (GameManager.levelHero[idHr] - 1));
        windowStageCon.SetTextEnergyHero();
        // Destroy is deferred to the tween's OnComplete so the board is not removed in the middle
        // of its shrink.
        Board.transform.DOScale(0, 0.5f).SetEase(Ease.InBack).OnComplete(DestroyObject);

    }

    public void OnclickNo()
    {
        MasterAudio.PlaySound("UISFX", 1, null, 0, "closeDialog");
        Board.transform.DOScale(0, 0.5f).SetEase(Ease.InBack).OnComplete(DestroyObject);
    }

    void DestroyObject()
    {
        Destroy(gameObject);
    }
}
