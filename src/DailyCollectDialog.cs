using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Idle income: coins build up with GameManager.countDailyCollect, the play time that
/// SaveGameController counts up to FullTime seconds. A video either doubles the collect
/// (WatchVideoSuccess) or fills the time at once (WatchVideoSuccessCollect).
/// </summary>
public class DailyCollectDialog : MonoBehaviour
{
    public const float FullTime = 22000f;
    public int coinFull = 5000;
    public Text textCoin;

    private int Coin
    {
        get { return (int)(coinFull * (float)GameManager.countDailyCollect / FullTime); }
    }

    private void Update()
    {
        textCoin.text = Coin.ToString();
    }

    public void OnclickCollect()
    {
        Collect(1);
    }

    public void WatchVideoSuccess()
    {
        Collect(2);
    }

    public void WatchVideoSuccessCollect()
    {
        GameManager.countDailyCollect = FullTime;
    }

    private void Collect(int times)
    {
        GameManager.totalCoin += Coin * times;
        GameManager.countDailyCollect = 0f;
    }
}
