/*
 * TimeCheat sets a static flag other classes can read; HackCheat quits the application.
 */
using UnityEngine;

public class DetectedCheatController : MonoBehaviour
{
    public static bool isCheatTime = false;
    public void TimeCheat()
    {
        isCheatTime = true;
        Debug.Log("Cheating");
    }

    public void HackCheat()
    {
        Application.Quit();
    }

}
