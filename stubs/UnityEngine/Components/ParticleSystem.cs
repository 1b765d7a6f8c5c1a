// Stand-in for the Unity engine (UnityEngine): particle system (shape values only, nothing emitted)
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private float _shapeRadius = 1f;

        public ShapeModule shape { get { return new ShapeModule(this); } }

        public struct ShapeModule
        {
            private readonly ParticleSystem _system;

            internal ShapeModule(ParticleSystem system)
            {
                _system = system;
            }

            public float radius
            {
                get { return _system._shapeRadius; }
                set { _system._shapeRadius = value; }
            }
        }
    }
}
