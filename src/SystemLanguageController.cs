/*
 * Runs a language picker pop-up that highlights the button for the saved language and writes a new
 * choice into GameManager.languageSave. The board tweens with SetUpdate(true), so it animates on
 * unscaled time even when Time.timeScale is zero. Closing resets timeScale to 1 before destroying
 * the object.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DarkTonic.MasterAudio;

public class SystemLanguageController : MonoBehaviour
{
    public int type;
    public Transform board;

    public Sprite selectLanguage;
    public Sprite normalLanguage;
    public Image[] btnLanguage;
    public SystemSettingController dialogSetting;

    /// <summary>
    /// Button order in btnLanguage must match this array: index 0 is English, 1 is Vietnamese and 2
    /// is Portuguese.
    /// </summary>
    string[] LangTxt = new string[]
    {
        SystemLanguage.English.ToString(),
        SystemLanguage.Vietnamese.ToString(),
        SystemLanguage.Portuguese.ToString()
    };

    // Start is called before the first frame update
    void Start()
    {
        board.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        board.DOScale(1, 0.5f).SetEase(Ease.OutBack).SetUpdate(true);

        SetPickLanguage();

    }

    void SetPickLanguage()
    {
        if (GameManager.languageSave == SystemLanguage.English.ToString())
        {
            SetActiveLanguage(0);
        }
        else if (GameManager.languageSave == SystemLanguage.Vietnamese.ToString())
        {
            SetActiveLanguage(1);
        }
        else if (GameManager.languageSave == SystemLanguage.Portuguese.ToString())
        {
            SetActiveLanguage(2);
        }
        else
        {
            // An unrecognised saved language highlights the English button.
            SetActiveLanguage(0);
        }
        // The settings dialog is refreshed after every highlight so that it reflects the saved
        // choice.
        dialogSetting.Refresh();
    }

    void SetActiveLanguage(int langIndex)
    {
        for (int i = 0; i < btnLanguage.Length; i++)
        {
            if (i == langIndex)
            {
                btnLanguage[i].sprite = selectLanguage;
                btnLanguage[i].SetNativeSize();
            }
            else
            {
                btnLanguage[i].sprite = normalLanguage;
                btnLanguage[i].SetNativeSize();
            }
        }
    }

    public void OnclickClose()
    {
        MasterAudio.PlaySound("UISFX", 1, null, 0, "closeDialog");
        board.DOScale(0.1f, 0.5f).SetEase(Ease.InBack).SetUpdate(true).OnComplete(DestroyGOBJ);
    }

    void DestroyGOBJ()
    {
        Time.timeScale = 1;
        Destroy(gameObject);
    }

    public void OnclickPickLanguage(int idLan)
    {
        // idLan indexes LangTxt, so it must be 0 to 2; SetPickLanguage then moves the highlight to
        // match.
        GameManager.languageSave = LangTxt[idLan];
        SetPickLanguage();
    }
}
