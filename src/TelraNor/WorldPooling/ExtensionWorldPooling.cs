/*
 * Extension methods that let a prefab or a pooled object call PoolFactory directly, passing their
 * arguments through unchanged.
 */
using UnityEngine;

namespace TelraNor.WorldPooling
{
    public static class ExtensionWorldPooling
    {
        public static GameObject Spawn(this GameObject prefab, Vector3 position, Quaternion rotation)
        {
            return PoolFactory.Spawn(prefab, position, rotation);
        }

        public static void Despawn(this GameObject gameObject)
        {
            PoolFactory.Despawn(gameObject);
        }
    }
}
