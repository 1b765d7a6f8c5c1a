using UnityEngine;


namespace Framework.TargetFilter
{
    /// <summary>
    /// Abstract base with no members.
    /// </summary>
    public abstract class TargetGetter : MonoBehaviour
    {

    }
}
