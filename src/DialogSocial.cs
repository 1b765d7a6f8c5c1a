/*
 * Social reward dialog: opening slides two panels in and labels each reward Collect or Collected
 * from GameManager flags. Each collect button opens its external page once, adds gems to
 * GameManager.totalGem and sets its flag to 1 so later taps do nothing. Closing slides both panels
 * out and deactivates the dialog when the group panel's tween ends.
 */
using UnityEngine;
using I2.Loc;
using UnityEngine.UI;
using DG.Tweening;
using DarkTonic.MasterAudio;

public class DialogSocial : MonoBehaviour
{
    public Button _btnCollectFanpage;
    public Button _btnCollectGroup;

    public Text _txtCollectFanpage;
    public Text _txtCollectGroup;

    public Transform _panelFanpage;
    public Transform _panelGroup;

    public void OnEnable() {
        this._panelFanpage.transform.DOLocalMoveX(-350,0.5f).SetEase(Ease.OutBack);
        MasterAudio.PlaySound("UISFX", 1, null, 0, "openPaperScroll");
        // The group panel starts 0.3 s after the page panel so the two arrive staggered.
        this._panelGroup.transform.DOLocalMoveX(350,0.5f).SetDelay(0.3f).SetEase(Ease.OutBack);
        if(GameManager._collectFanpage == 0){
            this._txtCollectFanpage.text = ScriptLocalization.Get("UIText/txt_Collect");
        }
        else{
            this._txtCollectFanpage.text = ScriptLocalization.Get("UIText/txt_Collected");
        }
        if(GameManager._collectGroup == 0){
            this._txtCollectGroup.text = ScriptLocalization.Get("UIText/txt_Collect");
        }
        else{
            this._txtCollectGroup.text = ScriptLocalization.Get("UIText/txt_Collected");
        }
    }
 
    public void CollectFanpage(){
        if(GameManager._collectFanpage != 1){
            // Grants 50 gems the first time; the flag of 1 blocks any repeat claim.
            Application.OpenURL("fb://page/100000000000001");
            GameManager.totalGem += 50;
            GameManager._collectFanpage = 1;
            this._txtCollectFanpage.text = ScriptLocalization.Get("UIText/txt_Collected");
        }
    }
    public void CollectGroup(){
        if(GameManager._collectGroup != 1){
            Application.OpenURL("fb://group/100000000000002");
            // Grants 100 gems the first time.
            GameManager.totalGem += 100;
            GameManager._collectGroup = 1;
            this._txtCollectGroup.text = ScriptLocalization.Get("UIText/txt_Collected");
        }
    }

    public void CloseDialog(){
        MasterAudio.PlaySound("UISFX", 1, null, 0, "closePaperScroll");
        this._panelFanpage.transform.DOLocalMoveX(-1500,0.5f).SetEase(Ease.InBack);
        // Deactivation waits for this tween only; both tweens last 0.5 s with no delay.
        this._panelGroup.transform.DOLocalMoveX(1500,0.5f).SetEase(Ease.InBack).OnComplete(() => {
            gameObject.SetActive(false);
        });
    }
}
