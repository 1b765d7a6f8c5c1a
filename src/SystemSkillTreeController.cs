using UnityEngine;

/// <summary>
/// The talent tree opened from Main. In tutorial step 7 its hand points at a talent, then (on
/// TutorialUpgrade) at the upgrade button and (on TutorialQuit) at the quit button.
/// </summary>
public class SystemSkillTreeController : MonoBehaviour
{
    public MainController _Main;
    public Transform pointParent;
    public Transform btnTalent, btnUpgrade, btnQuit;
    private GameObject tu;

    private void Start()
    {
        if (GameManager.Tutorial == 7)
        {
            tu = Instantiate(Resources.Load("Tutorial")) as GameObject;
            tu.transform.SetParent(pointParent);
            tu.transform.localScale = Vector3.one;
            tu.GetComponent<TutorialController>()._Object = gameObject;
            tu.transform.position = btnTalent.position;
        }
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
