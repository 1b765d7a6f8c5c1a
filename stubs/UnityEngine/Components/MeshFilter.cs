// Stand-in for the Unity engine (UnityEngine): holds the mesh of a mesh renderer
namespace UnityEngine
{
    public class MeshFilter : Component
    {
        [SerializeField]
        private Mesh _mesh;

        public Mesh mesh
        {
            get { return _mesh != null ? _mesh : (_mesh = new Mesh()); }
            set { _mesh = value; }
        }
    }
}
