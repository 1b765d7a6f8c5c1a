using DarkTonic.MasterAudio;
using I2.Loc;
using UnityEngine;

/// <summary>
/// The settings dialog, also the battle pause dialog (type 5 in Chaos Gate): sound and music on or
/// off, the language, and resume.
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

    private void Start()
    {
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
}
