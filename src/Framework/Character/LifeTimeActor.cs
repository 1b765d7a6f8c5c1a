/*
 * Ends an actor's life after a set time. After the base Update, it counts elapsed seconds and, at
 * LifeTime, broadcasts "endlifetime", invokes the UnityEvent and switches to the configured end
 * state.
 */
using TelraNor.EventSystem;
using TelraNor.StateMachine;
using TypeReferences;
using UnityEngine;
using UnityEngine.Events;

namespace Framework.Character {
    public class LifeTimeActor : Actor {
        [SerializeField]
        private float _lifeTime;
        [SerializeField, ClassExtends(typeof(State<Actor>))]
        private ClassTypeReference _endLifeTimeState;
        [SerializeField]
        private UnityEvent _onEndLifeTime;

        private float _timer;

        /// <summary>
        /// Represents the lifetime in seconds for this actor.
        /// </summary>
        public float LifeTime { get => _lifeTime; set => _lifeTime = value; }

        protected override void Update() {
            base.Update();
            // Entering the end state stops the count. With no end state set, the timer resets and
            // the event repeats every LifeTime seconds, e.g. every 3 seconds for a LifeTime of 3.
            if (Die || IsCurrentState(_endLifeTimeState))
                return;

            _timer += Time.deltaTime;
            if (_timer >= _lifeTime) {
                _timer = 0;
                Messenger.Broadcast("endlifetime", gameObject.GetInstanceID(), this);
                _onEndLifeTime?.Invoke();

                if (_endLifeTimeState.Type != null) {
                    ChangeState(_endLifeTimeState);
                }
            }
        }
    }
}
