using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The end screen of a Chaos Gate run, opened by UIChaoGateController.ShowUIClear.
/// </summary>
public class SystemClearChaoGate : MonoBehaviour
{
    /// <summary>
    /// Whole seconds survived.
    /// </summary>
    public int Time;
    public int numberRound;
    public UIChaoGateController _UIGamePlay;

    /// <summary>
    /// Each round cleared earns one Chaos Gate coin, spent in its shop.
    /// </summary>
    private void Start()
    {
        GameManager.totalCoinChao += numberRound;
    }

    public void BtnHomeComback()
    {
        UnityEngine.Time.timeScale = 1f;
        GameManager.indexLoading = 0;
        SceneManager.LoadScene("Loading");
    }
}
