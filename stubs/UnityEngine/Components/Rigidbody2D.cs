// Stand-in for the Unity engine (UnityEngine): 2D rigid body (values only, no solver)
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        [SerializeField]
        private bool _isKinematic;

        public Vector2 velocity { get; set; }
        public bool isKinematic { get { return _isKinematic; } set { _isKinematic = value; } }
    }
}
