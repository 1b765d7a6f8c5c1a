/*
 * Task that, when begun, spawns a set number of pooled throwables at a fire point and throws each
 * toward a random point in a bound offset by this object's position, then completes at once.
 */
using TelraNor.Bullet2D;
using TelraNor.TaskManagement;
using TelraNor.Util;
using UnityEngine;

namespace Framework.Tasks
{
    public class SpawnThrowableObject : Task
    {
        [SerializeField]
        private GameObject[] _throwablePrefabs;
        [SerializeField]
        private Transform _firePoint;
        [SerializeField]
        private int _spawnAmount;
        [SerializeField]
        private Bound2D _bound;

        public override void Begin()
        {
            base.Begin();
            for (int i = 0; i < _spawnAmount; ++i)
            {
                // The int overload of Random.Range excludes its maximum, so any prefab index from
                // 0 to Length - 1 can be picked.
                Throwable2D throwable = PoolFactory.Spawn<Throwable2D>(_throwablePrefabs[Random.Range(0, _throwablePrefabs.Length)], _firePoint.position, _firePoint.rotation);
                Vector3 targetPos = MathUtils.RandomPointInBound2D(_bound) + transform.position;
                throwable.Throw(targetPos);
            }
            IsCompleted = true;
        }
    }
}
