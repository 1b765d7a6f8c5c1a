// Stand-in for the Unity engine (UnityEngine): coordinate space of Transform.Translate/Rotate
namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }
}
