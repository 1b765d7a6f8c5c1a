using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The end screen of a Dead City run, opened by DeadCityGamePlay.ShowUIClear.
/// </summary>
public class SystemClearDeadCity : MonoBehaviour
{
    /// <summary>
    /// Whole seconds left on the countdown.
    /// </summary>
    public int _time;
    public bool isWin;

    public void BtnHomeComback()
    {
        Time.timeScale = 1f;
        GameManager.indexLoading = 0;
        SceneManager.LoadScene("Loading");
    }
}
