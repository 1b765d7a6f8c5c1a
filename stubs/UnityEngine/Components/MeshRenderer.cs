// Stand-in for the Unity engine (UnityEngine): mesh renderer (values only)
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
