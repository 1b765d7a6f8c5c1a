/*
 * Resets an actor's pooled state when the pool despawns its GameObject. Awake caches the Actor and
 * an optional ActorAttributeUpdater, makes the skeleton clear its state on disable, and subscribes
 * to the static PoolManager.OnDespawnEvent; OnDestroy unsubscribes.
 */
using UnityEngine;
using Framework.Attributes;
using TelraNor.Pooling;

namespace Framework.Character
{
    [DisallowMultipleComponent]
    public class ActorPooling : MonoBehaviour
    {
        private Actor _actor;

        private ActorAttributeUpdater _attributeUpdater;

        public ActorPooling() : base()
        {
        }

        private void Awake()
        {
            _actor = GetComponent<Actor>();
            _attributeUpdater = GetComponent<ActorAttributeUpdater>();
            _actor.AnimationEngine.ClearStateOnDisable = true;
            // The event is static and shared by every pooled object, so each instance must filter
            // by GameObject in OnDespawn and unsubscribe in OnDestroy.
            PoolManager.OnDespawnEvent += OnDespawn;
        }

        private void OnDestroy()
        {
            PoolManager.OnDespawnEvent -= OnDespawn;
        }

        private void OnDespawn(GameObject go)
        {
            // Despawns of other objects reach this handler too and are ignored here.
            if (gameObject != go)
            {
                return;
            }

            if (_attributeUpdater != null)
            {
                _attributeUpdater.Reset();
            }

            if (_actor.TargetFinder != null)
            {
                _actor.TargetFinder.Reset();
            }

            if (_actor.HasState<ActorDeathState>())
            {
                _actor.GetState<ActorDeathState>().Reset();
            }
        }
    }
}
