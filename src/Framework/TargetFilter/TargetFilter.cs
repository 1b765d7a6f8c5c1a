using UnityEngine;

namespace Framework.TargetFilter
{
    /// <summary>
    /// Component with no behaviour.
    /// </summary>
    public class TargetFilter : MonoBehaviour
    {
        void Start()
        {

        }

        void Update()
        {

        }
    }
}
