/*
 * Resets the sibling Bullet2D when the pool despawns this GameObject. It subscribes to the static
 * PoolManager despawn event only while the object is enabled.
 */
using TelraNor.TaskManagement;
using UnityEngine;
using TelraNor.Pooling;

namespace TelraNor.Bullet2D
{
    [DisallowMultipleComponent]
    public class Bullet2DPooling : MonoBehaviour
    {
        private Bullet2D _bullet;
        private TaskRunner _taskRunner;

        private void Awake()
        {
            _bullet = GetComponent<Bullet2D>();
        }

        private void OnEnable()
        {
            PoolManager.OnDespawnEvent += OnDespawn;
        }

        private void OnDisable()
        {
            PoolManager.OnDespawnEvent -= OnDespawn;
        }

        private void OnDespawn(GameObject go)
        {
            // The event is static and passes the despawned object, so despawns of other objects
            // are ignored.
            if (gameObject != go)
            {
                return;
            }

            _bullet.Reset();
        }
    }
}
