/*
 * On Awake, turns off the Unity logger globally and stops the screen from sleeping.
 */
using UnityEngine;

namespace Framework.Util
{
    public class SetActiveDebugLog : MonoBehaviour
    {
        [SerializeField, Header("Editor only")]
        private bool _active = true;


        void Awake()
        {
            Debug.unityLogger.logEnabled = false;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }
    }
}
