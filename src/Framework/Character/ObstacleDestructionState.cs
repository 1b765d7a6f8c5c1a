/*
 * Entry-only state for a destroyed obstacle. On entry it spawns the optional effect at the actor's
 * position and invokes _onDestruction. When configured, it then returns the GameObject to the
 * pool.
 */
using TelraNor.EventSystem;
using Framework.PathFinding;
using TelraNor.StateMachine;
using UnityEngine;
using UnityEngine.Events;

namespace Framework.Character
{
    public class ObstacleDestructionState : State<Actor>
    {
        [SerializeField] private bool _despawnOnDeath;
        [SerializeField] private GameObject _effect;
        [SerializeField] private UnityEvent _onDestruction;

        private Blockable _blockable;
        
        protected override void Awake()
        {
            base.Awake();
            
            _blockable = GetComponent<Blockable>();
        }

        public override void Enter()
        {
            base.Enter();
            
            if (_effect != null)
            {
                PoolFactory.Spawn(_effect, machine.CachedTransform.position, Quaternion.identity);
            }

            if (_onDestruction != null)
            {
                _onDestruction.Invoke();
            }
            
            if (_despawnOnDeath)
            {
                // Despawning comes last so the effect and the event run first.
                PoolFactory.Despawn(gameObject);
            }
        }
    }
}
