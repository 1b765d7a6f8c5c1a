using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The island map (MapExtension scene): its lucky-wheel building opens the wheel.
/// </summary>
public class MapExtensionController : MonoBehaviour
{
    public Transform pointMid;

    public void ShowLuckyWheel()
    {
        GameObject wheel = Instantiate(Resources.Load("SelectMap/LuckyCircle")) as GameObject;
        wheel.transform.SetParent(pointMid);
        wheel.transform.localScale = Vector3.one;
        wheel.transform.localPosition = Vector3.zero;
    }

    public void OnclickBack()
    {
        SceneManager.LoadScene("SelectMap");
    }
}
