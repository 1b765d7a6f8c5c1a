using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The stage win screen, opened by UIGamePlayTest.ShowUIWin. It records the stage's stars on the
/// difficulty played (2 for the win and 1 for each completed mission, so all three missions make
/// the 5 a cup needs), opens the next stage when this was the last one open, and gives the team
/// exp equal to the energy the stage cost (a talent point for each team level gained).
/// </summary>
public class SystemWinController : MonoBehaviour
{
    public UIGamePlayTest _UIGamePlay;
    public StageInfo _stageInfo;
    public int curStage;
    /// <summary>
    /// 1 for each of the stage's three missions that was completed.
    /// </summary>
    public int[] isCompleteMission = new int[3];

    private void Start()
    {
        int stars = 2 + isCompleteMission[0] + isCompleteMission[1] + isCompleteMission[2];
        switch ((int)GameManager.key_EasyHardHelll)
        {
            case 1:
                Record(GameManager.key_starHard, ref GameManager.key_stageHard, stars, _stageInfo.energyHard);
                break;
            case 2:
                Record(GameManager.key_starHell, ref GameManager.key_stageHell, stars, _stageInfo.energyHell);
                break;
            default:
                Record(GameManager.key_starEasy, ref GameManager.key_stageEasy, stars, _stageInfo.energy);
                break;
        }
        // The tutorial's first stage won: the hand's (2, 10) step takes the player home to Main's
        // inventory step. Stage 1, won at step 5, leads to step 6's map hands (its hand here is the
        // (6, 10) one); stage 2, won at step 6, to Main's talent step 7; the first win after the
        // talents (step 8) to Main's summon step 20. The win at step 6 is the support dragon's last
        // battle at the player's side: the next one plays its goodbye.
        switch ((int)GameManager.Tutorial)
        {
            case 1:
            case 5:
                GameManager.Tutorial++;
                GameManager.TutorialNoSave = 10;
                GameObject tu = Instantiate(Resources.Load("Tutorial")) as GameObject;
                tu.transform.SetParent(transform);
                tu.transform.localScale = Vector3.one;
                tu.GetComponent<TutorialController>()._Object = gameObject;
                break;
            case 6:
                GameManager.Tutorial = 7;
                GameManager._saveSupportStartGame = 1;
                break;
            case 8:
                GameManager.Tutorial = 20;
                break;
        }
    }

    private void Record(int[] starStage, ref ObscuredInt keyStage, int stars, int exp)
    {
        starStage[curStage] = Mathf.Max(starStage[curStage], stars);
        if (keyStage == curStage)
        {
            keyStage = curStage + 1;
        }
        GameManager.expTeam += exp;
        while (GameManager.levelTeam < GameManager.maxExpLevelTeam.Length && GameManager.expTeam >= GameManager.maxExpLevelTeam[GameManager.levelTeam - 1])
        {
            GameManager.expTeam -= (int)GameManager.maxExpLevelTeam[GameManager.levelTeam - 1];
            GameManager.levelTeam++;
            GameManager.totalPointTeam++;
        }
    }

    public void BtnHomeComback()
    {
        Time.timeScale = 1f;
        GameManager.indexLoading = 0;
        SceneManager.LoadScene("Loading");
    }
}
