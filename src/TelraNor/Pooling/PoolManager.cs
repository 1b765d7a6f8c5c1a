using System;
using UnityEngine;

namespace TelraNor.Pooling
{
    public static class PoolManager
    {
        /// <summary>
        /// Raised by PoolFactory.Despawn for every despawned object, while it is still active.
        /// </summary>
        public static event Action<GameObject> OnDespawnEvent;

        internal static void RaiseDespawn(GameObject gameObject)
        {
            OnDespawnEvent?.Invoke(gameObject);
        }
    }
}
