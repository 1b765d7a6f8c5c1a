/*
 * Shows battle time as whole minutes and two-digit seconds from lookup string tables.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetTextTimeBattle : MonoBehaviour
{
    public Text TextMinute;
    public Text TextSec;

    /// <summary>
    /// Example: 125.7 truncates to 125, giving minute 2 and second 5.
    /// </summary>
    public void SetTextTime(float curTimeBattle)
    {
        int minute = ((int)curTimeBattle) / 60;
        int sec = ((int)curTimeBattle) % 60;
        TextMinute.text = Constants.NumberString1Digit[minute];
        TextSec.text = Constants.NumberString2Digit[sec];
    }
}
