// Stand-in for the Unity engine (UnityEngine): audio clip (length only, no samples)
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }
}
