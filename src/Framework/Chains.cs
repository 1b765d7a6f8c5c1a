/*
 * Wraps an arc line whose first two shape transforms are the chain's endpoints. Connect rebinds
 * them to live transforms, the position properties read them back, and Disconnect returns the
 * object to the pool.
 */
using UnityEngine;

namespace Framework
{
    public class Chains : MonoBehaviour
    {
        [SerializeField]
        private ArcReactor_Arc _line;

        public Vector3 StartPosition => _line.shapeTransforms[0].position;

        public Vector3 EndPosition => _line.shapeTransforms[1].position;

        private void Awake()
        {
            if (_line == null)
                _line = GetComponent<ArcReactor_Arc>();
        }

        public void Connect(Transform start, Transform end)
        {
            _line.shapeTransforms[0] = start;
            _line.shapeTransforms[1] = end;
        }

        public void Disconnect()
        {
            PoolFactory.Despawn(gameObject);
        }
    }
}
