// Stand-in for the Unity engine (UnityEngine): sprite asset (no image data)
namespace UnityEngine
{
    public class Sprite : Object
    {
    }
}
