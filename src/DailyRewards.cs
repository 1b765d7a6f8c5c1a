using UnityEngine;

/// <summary>
/// The login event: one gem reward a day, in turn. GameManager._saveLoginEvent is the current day
/// of the event and BonusDailyRewards[day] is 1 once that day is collected; a rewarded video
/// (AdsVideoController.ShowAdsDoubleReward) collects it twice over.
/// </summary>
public class DailyRewards : MonoBehaviour
{
    public int[] gemDay = { 20, 30, 40, 50, 60, 80, 100 };

    private void OnEnable()
    {
        SaveGameController.NewDay();
    }

    private int Day
    {
        get { return (int)GameManager._saveLoginEvent; }
    }

    public void OnclickCollect()
    {
        Collect(1);
    }

    public void OnclickCollectX2()
    {
        AdsVideoController.ShowAdsDoubleReward();
    }

    public void CollectX2Success()
    {
        Collect(2);
    }

    private void Collect(int times)
    {
        if (GameManager.BonusDailyRewards[Day] != 0)
        {
            return;
        }
        GameManager.BonusDailyRewards[Day] = 1;
        GameManager.totalGem += gemDay[Day % gemDay.Length] * times;
    }
}
