/*
 * Pickup that clears negative statuses from any 2D collider carrying a StatusEngine that enters
 * its trigger, then despawns itself; other colliders leave it in place.
 */
using Framework.Status;
using UnityEngine;

namespace Framework.Item
{
    public class Antidote : MonoBehaviour
    {
        private void OnTriggerEnter2D(Collider2D collider)
        {
            var effects = collider.GetComponent<StatusEngine>();

            if (effects != null)
            {
                effects.ClearAllNegativeStatuses();
                PoolFactory.Despawn(gameObject);
            }
        }
    }
}
