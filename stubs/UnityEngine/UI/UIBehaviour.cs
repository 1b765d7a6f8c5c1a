// Stand-in for the Unity engine (UnityEngine.EventSystems): base of the UI components
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }
}
