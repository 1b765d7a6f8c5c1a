// Stand-in for the Unity engine (UnityEngine): line renderer (points held, nothing drawn)
namespace UnityEngine
{
    public class LineRenderer : Renderer
    {
        private readonly Vector3[] _positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            if (index >= 0 && index < _positions.Length)
            {
                _positions[index] = position;
            }
        }
    }
}
