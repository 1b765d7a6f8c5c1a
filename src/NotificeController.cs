/*
 * Shows a notice dialog in two forms. With type -1 or 2, the board slides in from x = -80, waits
 * 1.5 seconds, then slides to 80 while fading and destroys itself. Any other type scales the board
 * up from zero and stays until a button is pressed. For any type other than -1, Start fills the
 * text from the localisation key chosen by typeNotifice; with -1, the text comes only from
 * SetTextForNoti or the prefab. A button group is shown by deactivating the other one, and the
 * click handlers close or confirm the dialog.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using DarkTonic.MasterAudio;

public class NotificeController : MonoBehaviour
{
    /// <summary>
    /// -1 marks the sliding notice whose text is set from outside; 2 also slides but still takes
    /// its text from typeNotifice.
    /// </summary>
    public int type=-1;
    /// <summary>
    /// Selects the localisation key in SettextNotifice; values outside 0–32 leave the text
    /// unchanged.
    /// </summary>
    public int typeNotifice;
    /// <summary>
    /// When non-zero, SetTextForNoti also chooses the button group.
    /// </summary>
    public int typeNotificeDialog;
    public GameObject typeOK;
    public GameObject typeNOYES;
    public GameObject Board;
    public Button btnYes;
    public Button btnNo;
    public GameObject _Object;
    public Text textNotifice;

    // Start is called before the first frame update
    void Start()
    {
        MasterAudio.PlaySound("UISFX", 1.0f, null, 0.0f, "openDialog",null,false,false);
        if(type!=-1){
            if(type!=2){
                // Starting at zero scale lets the board grow to full size over 0.25 seconds.
                Board.transform.localScale=Vector3.zero;
                Board.transform.DOScale (1f, 0.25f).SetEase(Ease.Linear);
            }else{
                // Starts 80 units to the left so the move to x = 0 is a slide in; CompleteMoveX
                // then schedules the exit.
                Board.transform.GetComponent<RectTransform>().anchoredPosition=new Vector2(-80f,0f);
                Board.transform.DOLocalMoveX(0f,0.15f).SetEase(Ease.OutBack).OnComplete(CompleteMoveX);
                
            }
            
            SettextNotifice();
        }else{
            Board.transform.GetComponent<RectTransform>().anchoredPosition=new Vector2(-80f,0f);
            Board.transform.DOLocalMoveX(0f,0.15f).SetEase(Ease.OutBack).OnComplete(CompleteMoveX);
        }
        
    }
    public void SetTextForNoti(string textNoti, int btnNoti){
        textNotifice.text=textNoti;
        // btnNoti 0 keeps only the OK group; any other value keeps only the yes/no group.
        if(typeNotificeDialog!=0){
            SetbtnNotifice(btnNoti);
        }

    }
    /// <summary>
    /// Runs when the slide-in finishes and hands off to a coroutine so the 1.5 second wait does not
    /// block this callback.
    /// </summary>
    void CompleteMoveX(){
        StartCoroutine(AfterMoveX());
    }
     private IEnumerator AfterMoveX(){
         // The notice stays on screen for 1.5 seconds. The fade runs alongside the exit slide, and
         // DestroyObject runs when the slide ends.
         yield return new WaitForSeconds(1.5f);
         Board.transform.DOLocalMoveX(80f,0.15f).SetEase(Ease.OutBack).OnComplete(DestroyObject);
        Board.GetComponent<Image>().DOFade(0.6f,0.15f).SetEase(Ease.Linear);
    }
    void SettextNotifice(){
        // Cases that do not call SetbtnNotifice leave both button groups as the prefab has them.
        switch(typeNotifice){
            
            case 0:
                textNotifice.text=I2.Loc.ScriptLocalization.Get("UIText/txt_dialog_noti_hard");
                SetbtnNotifice(0);

                break;
            case 1:
                textNotifice.text=I2.Loc.ScriptLocalization.Get("UIText/txt_dialog_noti_hell");
                SetbtnNotifice(0);
                break;
            case 2:///new version
                textNotifice.text=I2.Loc.ScriptLocalization.Get("UIText/txt_dialog_nextVersion");
                SetbtnNotifice(0);
                break;
            case 3: ///đã trang bị
                textNotifice.text=I2.Loc.ScriptLocalization.Get("UIText/txt_dialog_noti_weaponhero");
                break;
            case 4: // max level:

                textNotifice.text=I2.Loc.ScriptLocalization.Get("UIText/txt_dialog_noti_level");
                break;
            case 5:
                textNotifice.text=I2.Loc.ScriptLocalization.Get("UIText/txt_dialog_noti_maxUpgrade");
                break;
            
            case 6: 
                textNotifice.text=I2.Loc.ScriptLocalization.Get("UIText/txt_dialog_noti_notEnoughGold");
                break;
            case 7: //bag chest
                textNotifice.text=I2.Loc.ScriptLocalization.Get("UIText/txt_dialog_noti_fullBagChest");
                break;
            case 8://full energy
                textNotifice.text=I2.Loc.ScriptLocalization.Get("UIText/txt_dialog_noti_fullEnergy");
                break;
            case 9://not enough soul
                textNotifice.text=I2.Loc.ScriptLocalization.Get("UIText/txt_dialog_noti_notEnoughSoul");
                break;
            case 10://need unlock next map
                textNotifice.text= I2.Loc.ScriptLocalization.Get("UIText/txt_dialog_noti_needUnlockMap");
                SetbtnNotifice(0);
                break;
            case 11://open box
                textNotifice.text=I2.Loc.ScriptLocalization.Get("UIText/txt_dialog_noti_OpenBox");
                // Cases 11 and 12 keep the yes/no group instead of OK.
                SetbtnNotifice(1);
                break;
            case 12:
                textNotifice.text= I2.Loc.ScriptLocalization.Get("UIText/txt_dialog_noti_SellClothes");
                SetbtnNotifice(1);
                break;
            case 13://not enough gem
                textNotifice.text= I2.Loc.ScriptLocalization.Get("UIText/txt_dialog_noti_notEnoughGem");
                break;
            case 14:// full bag
                textNotifice.text= I2.Loc.ScriptLocalization.Get("UIText/txt_dialog_noti_fullBag");
                break;
            case 15:
                textNotifice.text=I2.Loc.ScriptLocalization.Get("UIText/txt_dialog_noti_notEnoughPointSkill");
                break;
            case 16:
                textNotifice.text=I2.Loc.ScriptLocalization.Get("UIText/txt_dialog_noti_notEnoughMaterial");
                break;
            case 17:
                textNotifice.text= I2.Loc.ScriptLocalization.Get("UIText/txt_dialog_noti_UpgradeNotSuccess");
                break;
            case 18:
                textNotifice.text=I2.Loc.ScriptLocalization.Get("UIText/txt_dialog_noti_HeroesnotEnoughEnergy");
                break;
            case 19:
                textNotifice.text=I2.Loc.ScriptLocalization.Get("UIText/txt_dialog_noti_EasyNotHaveChallenge");
                break;
            case 20:
                textNotifice.text=I2.Loc.ScriptLocalization.Get("UIText/txt_dialog_noti_UnlockHeroes");
                break;
            case 21:
                textNotifice.text=I2.Loc.ScriptLocalization.Get("UIText/txt_dialog_noti_errorProblem");
                break;
            case 22:
                textNotifice.text=I2.Loc.ScriptLocalization.Get("UIText/txt_dialog_noti_notConnection");
                break;
            case 23:
                textNotifice.text=I2.Loc.ScriptLocalization.Get("UIText/txt_dialog_noti_notEnoughChaoCoin");
                break;
            case 24:
                textNotifice.text=I2.Loc.ScriptLocalization.Get("UIText/txt_dialog_noti_notEnoughChaoKey");
                break;
            case 25:
                textNotifice.text=I2.Loc.ScriptLocalization.Get("UIText/txt_dialog_noti_notEnoughRefreshShop");
                break;
            case 26:
                textNotifice.text=I2.Loc.ScriptLocalization.Get("UIText/txt_dialog_noti_doneRewardChaoGate");
                break;
            case 27:
                textNotifice.text=I2.Loc.ScriptLocalization.Get("UIText/txt_dialog_noti_textError");
                break;
            case 28:
                textNotifice.text=I2.Loc.ScriptLocalization.Get("UIText/txt_dialog_noti_textSpecial");
                break;
            case 29:
                textNotifice.text=I2.Loc.ScriptLocalization.Get("UIText/txt_dialog_noti_nothingText");
                break;
            case 30:
                textNotifice.text=I2.Loc.ScriptLocalization.Get("UIText/txt_dialog_noti_hardDeadCity");
                SetbtnNotifice(0);
                break;
            case 31:
                textNotifice.text=I2.Loc.ScriptLocalization.Get("UIText/txt_dialog_noti_hellDeadCity");
                SetbtnNotifice(0);
                break;
            case 32://normal
                textNotifice.text=I2.Loc.ScriptLocalization.Get("UIText/txt_dialog_noti_normalDeadCity");
                SetbtnNotifice(0);
                break;
        }
    }
    void SetbtnNotifice(int typeT){
        // Hides the unwanted group; nothing here reactivates a group, so both must start active
        // for either choice to show.
        if(typeT==0){
            typeNOYES.SetActive(false);
        }else{
            typeOK.SetActive(false);
        }

    }
    public void OnclickOK(){
        MasterAudio.PlaySound("UISFX", 1.0f, null, 0.0f, "closeDialog",null,false,false);
        // Shrinks the board with an InBack ease over 0.5 seconds and destroys the object only
        // after that finishes.
        Board.transform.DOScale (0f, 0.5f).SetEase(Ease.InBack).OnComplete(DestroyObject);
    }
    void DestroyObject(){
        Destroy(this.gameObject);
    }
    public void OnclickNo(){
        MasterAudio.PlaySound("UISFX", 1.0f, null, 0.0f, "closeDialog",null,false,false);
        // Unlike OK, this closes at once without the shrink animation.
        Destroy(this.gameObject);   
    }
    public void OnclickYes(){
        // Passes the confirmation to a SystemInventoryController on _Object when one is attached;
        // the dialog is destroyed either way.
        if(_Object.GetComponent<SystemInventoryController>()!=null){
            _Object.GetComponent<SystemInventoryController>().OnclickOk();
        }
        Destroy(this.gameObject);

    }
}
