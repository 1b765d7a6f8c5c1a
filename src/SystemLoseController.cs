using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The stage lose screen, opened by UIGamePlayTest.ShowUILose.
/// </summary>
public class SystemLoseController : MonoBehaviour
{
    public UIGamePlayTest _UIGamePlay;
    public int curStage;
    /// <summary>
    /// 1 for each of the stage's three missions that was completed.
    /// </summary>
    public int[] isCompleteMission = new int[3];

    public void BtnHomeComback()
    {
        Time.timeScale = 1f;
        GameManager.indexLoading = 0;
        SceneManager.LoadScene("Loading");
    }
}
