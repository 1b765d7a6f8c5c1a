using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The talent tree opened from Main: three sets of 14 talents (0 attack, 1 defence, 2 support).
/// A team point (GameManager.totalPointTeam, one a team level) raises the picked talent a level;
/// battles apply the levels. In tutorial step 7 its hand points at a talent, then (on
/// TutorialUpgrade) at the upgrade button and (on TutorialQuit) at the quit button.
/// </summary>
public class SystemSkillTreeController : MonoBehaviour
{
    public MainController _Main;
    public Transform pointParent;
    public Transform btnTalent, btnUpgrade, btnQuit;
    /// <summary>
    /// The points left and the picked talent's level.
    /// </summary>
    public Text textPoint, textLevel;
    private int idSet, idTalent;
    private GameObject tu;

    private void Start()
    {
        ShowTalent();
        if (GameManager.Tutorial == 7)
        {
            tu = Instantiate(Resources.Load("Tutorial")) as GameObject;
            tu.transform.SetParent(pointParent);
            tu.transform.localScale = Vector3.one;
            tu.GetComponent<TutorialController>()._Object = gameObject;
            tu.transform.position = btnTalent.position;
        }
    }

    private int[] Levels
    {
        get { return idSet == 0 ? GameManager.levelTalentAtk : idSet == 1 ? GameManager.levelTalentDef : GameManager.levelTalentSupport; }
    }

    public void OnclickSet(int set)
    {
        idSet = set;
        ShowTalent();
    }

    public void OnclickTalent(int id)
    {
        idTalent = id;
        ShowTalent();
    }

    public void OnclickUpgrade()
    {
        if (GameManager.totalPointTeam < 1)
        {
            GameManager.ShowNotification(I2.Loc.ScriptLocalization.Get("UIText/txt_dialog_noti_notEnoughPointSkill"), pointParent);
            return;
        }
        GameManager.totalPointTeam -= 1;
        Levels[idTalent]++;
        ShowTalent();
    }

    private void ShowTalent()
    {
        textPoint.text = GameManager.totalPointTeam.ToString();
        textLevel.text = Levels[idTalent].ToString();
    }

    public void TutorialUpgrade()
    {
        tu.transform.position = btnUpgrade.position;
    }

    public void TutorialQuit()
    {
        tu.transform.position = btnQuit.position;
    }

    public void OnclickBack()
    {
        if (_Main != null)
        {
            _Main.OnMoveMap();
        }
        Destroy(gameObject);
    }
}
