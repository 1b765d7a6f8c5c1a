/*
 * Active phase of the healing bark. It loops the healing animation for _duration seconds, then
 * switches to HealingBarkDeactive. Once per accumulated second, it broadcasts an "hchange" heal
 * message for every in-sight ally within the actor's LOS.
 */
using TelraNor.EventSystem;
using TelraNor.StateMachine;
using UnityEngine;

namespace Framework.Character
{
    public class HealingBarkTrigger : State<Actor>
    {
        [SerializeField] private string _healingAnimation;
        [SerializeField, Range(1, 10)] private float _duration = 6;
        [SerializeField, Range(0, 1000)] private float _healthPerSec;
        [SerializeField, Range(0, 1)] private float _healthPercentagePerSec;
        
        /// <summary>
        /// Elapsed time in this state, reset on Enter.
        /// </summary>
        private float _timer = 0;
        /// <summary>
        /// Seconds since the last heal tick; it is not reset on Enter.
        /// </summary>
        private float _healthTimer = 0;

        public override void Enter()
        {
            base.Enter();

            _timer = 0;
            
            machine.AnimationEngine.ChangeAnimation(_healingAnimation, true);
        }

        public override void Execute()
        {
            base.Execute();

            _timer += Time.deltaTime;
            _healthTimer += Time.deltaTime;

            if (_timer >= _duration)
            {
                _timer = 0;
                // The heal check below still runs in the same frame after this state change.
                machine.ChangeState<HealingBarkDeactive>();
            }
            
            if (_healthTimer >= 1)
            {
                // The timer is set to 0 rather than reduced by 1, so any fraction past the second
                // is dropped.
                _healthTimer = 0;
                foreach (var ally in machine.TargetFinder.InSightAllies)
                {
                    if (ally == null || ally == machine) { continue; }
                
                    var t = Vector3.SqrMagnitude(ally.CachedTransform.position - machine.CachedTransform.position);
                    // Healing uses the actor's LOS, not the trigger radius, compared in squared
                    // form.
                    if (t <= machine.LOS * machine.LOS)
                    {
                        // A flat amount plus a share of max health. With 10 per second, 0.05 and
                        // max health 200, the heal is 10 + 0.05 × 200 = 20.
                        float hp = _healthPerSec + _healthPercentagePerSec * ally.Health.MaxHealth;
                        Messenger.Broadcast("hchange", ally.gameObject.GetInstanceID(), hp);
                    }
                }
            }
        }
    }
}
