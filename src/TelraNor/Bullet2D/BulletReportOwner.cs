/*
 * Relays a bullet's outcome as global messages: "bhit" when it hits and "bend" when it reaches max
 * distance. Each message carries the owner's GameObject and the bullet's position, and
 * ActorRangeComboState listens for both.
 */
using TelraNor.EventSystem;
using UnityEngine;

namespace TelraNor.Bullet2D
{
    public class BulletReportOwner : MonoBehaviour
    {
        /// <summary>
        /// The Bullet2D on the same GameObject, cached in Awake.
        /// </summary>
        private Bullet2D _bullet;
        
        void Awake()
        {
            _bullet = GetComponent<Bullet2D>();
        }

        public void OnHitTarget()
        {
            // A bullet without an owner reports null, so listeners that compare against their own
            // GameObject ignore it.
            Messenger.Broadcast<GameObject, Vector3>("bhit", _bullet.Owner != null ? _bullet.Owner.gameObject : null, _bullet.CachedTransform.position);
        }

        public void OnDestroyOnMaxDistance()
        {
            Messenger.Broadcast<GameObject, Vector3>("bend", _bullet.Owner != null ? _bullet.Owner.gameObject : null, _bullet.CachedTransform.position);
        }
    }
}
