using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Idle income: coins build up with GameManager.countDailyCollect, the play time that
/// SaveGameController counts up to FullTime seconds. A video either doubles the collect
/// (WatchVideoSuccess) or fills the time at once (WatchVideoSuccessCollect); each video once a
/// day (GameManager.dailyCollect[typeAds] is 1 once watched until SaveGameController.NewDay).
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

    public void OnclickCollectX2()
    {
        if (GameManager.dailyCollect[0] == 0)
        {
            AdsVideoController.ShowAdsDaily();
        }
    }

    public void OnclickVideoCollect()
    {
        if (GameManager.dailyCollect[1] == 0)
        {
            AdsVideoController.ShowAdsDailyCollect();
        }
    }

    public void WatchVideoSuccess()
    {
        GameManager.dailyCollect[0] = 1;
        Collect(2);
    }

    public void WatchVideoSuccessCollect()
    {
        GameManager.dailyCollect[1] = 1;
        GameManager.countDailyCollect = FullTime;
    }

    private void Collect(int times)
    {
        GameManager.totalCoin += Coin * times;
        GameManager.countDailyCollect = 0f;
    }
}
