/*
 * Applies a status prefab to the defender with probability Chance. It passes this object and this
 * component's instance id as the origin, along with whether the status is forced. Awake warms the
 * prefab's pool with six instances.
 */
using Framework.Character;
using UnityEngine;
using TelraNor.Util;

namespace Framework.Damage
{
    public class StatusDamageEffect : BaseDamageEffect
    {
        [SerializeField]
        private GameObject _statusPrefab;
        [SerializeField]
        private bool _forced;

        public GameObject StatusPrefab {
            get { return _statusPrefab; }
            set { _statusPrefab = value; }
        }

        private void Awake() {
            if (_statusPrefab != null)
            {
                // Warming only happens for a prefab assigned before Awake. A prefab set later
                // through StatusPrefab is not warmed here.
                PoolFactory.WarmPool(_statusPrefab, 6);    
            }
        }

        public override void Apply(Actor attacker, Actor defender) {
            if (defender.StatusEngine != null && MathUtils.RandomBoolean(Chance))
            {
                defender.StatusEngine.AddStatus(this.gameObject, GetInstanceID(), _statusPrefab, _forced);
            }
        }
    }
}
