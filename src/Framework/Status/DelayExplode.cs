/*
 * Holds back an area damage burst until the status ends. When End runs and an AreaDamageTask is
 * assigned, it spawns the optional effect at this status's position, starts the task and invokes
 * _onExplode. With no task assigned, nothing happens, including the effect and the event.
 */
using Framework.Character;
using Framework.Tasks;
using UnityEngine.Events;
using UnityEngine;

namespace Framework.Status
{
    public class DelayExplode : BaseStatus
    {
        [SerializeField]
        private AreaDamageTask _areaDamage;

        [SerializeField]
        private GameObject _effect;
        
        [SerializeField]
        private UnityEvent _onExplode;

        private Actor _actor;

        public override void StartStatus()
        {
            base.StartStatus();

            _actor = GetComponentInParent<Actor>();
        }

        protected override void End()
        {
            base.End();

            if (_areaDamage != null)
            {
                if (_effect != null)
                {
                    PoolFactory.Spawn(_effect, CachedTransform.position, Quaternion.identity);
                }

                Debug.Log("DMDM");

                _areaDamage.Begin();
                _onExplode.Invoke();
            }
        }
    }
}
