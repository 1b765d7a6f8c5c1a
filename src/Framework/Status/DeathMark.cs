/*
 * Marks the parent actor so that, if the status's source kills it, an effect is spawned and an
 * event fires. Listeners for health-zero and kill messages are active only while the component is
 * enabled. StartStatus turns off the actor's death animation if it has a death state, and End
 * turns it back on.
 */
using Framework.Character;
using TelraNor.EventSystem;
using UnityEngine;
using UnityEngine.Events;

namespace Framework.Status
{
    public class DeathMark : BaseStatus
    {
        [SerializeField]
        private GameObject _deathEffect;

        [SerializeField]
        private UnityEvent _onActivateMark;

        private Actor _actor;

        protected override void OnEnable()
        {
            base.OnEnable();

            Messenger.AddListener<int>("hzero", OnDie);
            Messenger.AddListener<Actor, Actor, int>("killby", OnKilledBy);
        }
        protected override void OnDisable()
        {
            base.OnDisable();

            Messenger.RemoveListener<int>("hzero", OnDie);
            Messenger.RemoveListener<Actor, Actor, int>("killby", OnKilledBy);
        }

        public override void StartStatus()
        {
            base.StartStatus();

            _actor = GetComponentInParent<Actor>();

            if (_actor != null && _actor.HasState<ActorDeathState>())
            {
                _actor.GetState<ActorDeathState>().IgnoreDeathAnimation = true;
            }
        }

        protected override void End()
        {
            base.End();

            if (_actor != null && _actor.HasState<ActorDeathState>())
            {
                _actor.GetState<ActorDeathState>().IgnoreDeathAnimation = false;
            }
        }

        /// <summary>
        /// Stops the mark when the source GameObject reaches zero health. If the source is null,
        /// any hzero message stops it.
        /// </summary>
        private void OnDie(int id)
        {
            if (SourceGameObject != null && SourceGameObject.GetInstanceID() != id)
            {
                return;
            }

            Stop();
        }

        private void OnKilledBy(Actor defender, Actor attacker, int skillId)
        {
            // Fires only when the killer is the source that applied the mark and the victim is
            // this status's actor.
            if (attacker != null && attacker.gameObject == SourceGameObject && defender == _actor)
            {
                if (_deathEffect != null)
                {
                    PoolFactory.Spawn(_deathEffect, _actor.CenterPosition, Quaternion.identity);
                }

                _onActivateMark.Invoke();
            }
        }
    }
}
