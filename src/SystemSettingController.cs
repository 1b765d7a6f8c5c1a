using DarkTonic.MasterAudio;
using I2.Loc;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The settings dialog, also the battle pause dialog (handed the story stage's controller, or type
/// 5 in Chaos Gate and Dead City): sound and music on or off, the language, and resume. In battle
/// it also leaves for Main, and in a story stage it replays the stage.
/// </summary>
public class SystemSettingController : MonoBehaviour
{
    public UIGamePlayTest _UIGamePlay;
    public Transform pointMid;
    public int type;
    /// <summary>
    /// Shown while sound or music is off.
    /// </summary>
    public GameObject soundOff, musicOff;
    public GameObject btnHome, btnReplay;

    private void Start()
    {
        btnHome.SetActive(_UIGamePlay != null || type == 5);
        btnReplay.SetActive(_UIGamePlay != null);
        Refresh();
    }

    /// <summary>
    /// Applies the saved volumes and language, as SaveGameController does on loading.
    /// </summary>
    public void Refresh()
    {
        MasterAudio.MasterVolumeLevel = GameManager.key_sound;
        MasterAudio.PlaylistMasterVolume = GameManager.key_music / 1.4f;
        LocalizationManager.CurrentLanguage = GameManager.languageSave;
        soundOff.SetActive(GameManager.key_sound == 0);
        musicOff.SetActive(GameManager.key_music == 0);
    }

    public void OnclickSound()
    {
        GameManager.key_sound = GameManager.key_sound == 0 ? 1f : 0f;
        Refresh();
    }

    public void OnclickMusic()
    {
        GameManager.key_music = GameManager.key_music == 0 ? 1f : 0f;
        Refresh();
    }

    /// <summary>
    /// Opens the language dialog under pointMid; it refreshes this dialog when a language is picked.
    /// </summary>
    public void OnclickLanguage()
    {
        GameObject language = Instantiate(Resources.Load<GameObject>("UIGP/systemLanguage"), pointMid);
        language.transform.localScale = Vector3.one;
        language.transform.localPosition = Vector3.zero;
        language.GetComponent<SystemLanguageController>().dialogSetting = this;
    }

    public void OnclickClose()
    {
        Time.timeScale = 1f;
        Destroy(gameObject);
    }

    public void OnclickHome()
    {
        Leave(0);
    }

    /// <summary>
    /// The team pays the stage's energy again, as on the stage window; a hero short of it shows
    /// the notice instead.
    /// </summary>
    public void OnclickReplay()
    {
        if (_UIGamePlay.checkEnergyListHero(_UIGamePlay.crrStage))
        {
            _UIGamePlay.ShowNotifice(18);
        }
        else
        {
            Leave(1);
        }
    }

    private void Leave(int indexLoading)
    {
        Time.timeScale = 1f;
        GameManager.indexLoading = indexLoading;
        SceneManager.LoadScene("Loading");
    }
}
