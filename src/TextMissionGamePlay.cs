using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The texts of a stage's three missions and of its Hard and Hell challenges, on the stage window
/// and in battle.
/// </summary>
public class TextMissionGamePlay : MonoBehaviour
{
    public Text[] textMission;
    /// <summary>
    /// Slot 0 is the Hard challenge, slot 1 the Hell one.
    /// </summary>
    public Text[] textChallenge;

    public void SetNameMission(int stage)
    {
        for (int i = 0; i < textMission.Length; i++)
        {
            textMission[i].text = ScriptLocalization.Get("MissionGamePlay/Stage" + stage + "_" + i);
        }
    }

    /// <summary>
    /// The stage window lists both challenges; in battle only those of the chosen difficulty
    /// (Hard slot 0, Hell slots 0 and 1) are shown. The text takes the condition as {0}.
    /// </summary>
    public void SetTextChallenge(int stage, bool inGame)
    {
        for (int i = 0; i < textChallenge.Length; i++)
        {
            textChallenge[i].gameObject.SetActive(!inGame || i < (int)GameManager.key_EasyHardHelll);
            textChallenge[i].text = string.Format(ScriptLocalization.Get("Challenge/Challenge_" + GameManager.idChallenge[stage][i]), GameManager.conditionChallenge[stage][i]);
        }
    }
}
