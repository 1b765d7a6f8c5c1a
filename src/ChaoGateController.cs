using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The Chaos Gate lobby. Its popups open under pointParent; starting goes to the ChaoGate scene
/// through Loading.
/// </summary>
public class ChaoGateController : MonoBehaviour
{
    public Transform pointParent;

    public void OnclickStart()
    {
        GameManager.indexLoading = 2;
        SceneManager.LoadScene("Loading");
    }

    public void OnclickBack()
    {
        Destroy(gameObject);
    }
}
