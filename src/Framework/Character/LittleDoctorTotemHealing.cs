/*
 * Runs as a state on a summoned totem. While the state is active, it heals every ally in sight
 * within machine.LOS distance once per healing period. The heal size comes from the totem's
 * master's max health, not the target's. Each heal is sent as an "hchange" message carrying the
 * target's instance ID and the amount.
 */
using UnityEngine;
using Framework.Character;
using Framework.Damage;
using TelraNor.EventSystem;
using TelraNor.StateMachine;
using TelraNor.Bullet2D;
using TelraNor.Extensions;

namespace Framework.Character
{
    public class LittleDoctorTotemHealing : State<Actor>
    {
        /// <summary>
        /// Seconds between heal pulses. Enter resets the timer, so the first pulse comes one full
        /// period after entering.
        /// </summary>
        [SerializeField, Range(0, 10)]
        float _healingPeriod = 1;
        [SerializeField, Range(0, 1)]
        float _healingPercentage;
        [SerializeField]
        string _animation;

        float _timer;
        Minion _minion;

        public float HealingPercentage
        {
            get
            {
                return _healingPercentage;
            }
            set
            {
                _healingPercentage = value;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            _minion = GetComponent<Minion>();
        }

        public override void Enter()
        {
            base.Enter();
            _timer = 0;
            if (_animation.IsNotEmpty())
            {
                machine.AnimationEngine.ChangeAnimation(_animation, true);
            }
        }

        public override void Execute()
        {
            base.Execute();

            _timer += Time.deltaTime;

            if (_timer >= _healingPeriod)
            {
                // Resetting to zero rather than subtracting the period drops any time accumulated
                // past the threshold.
                _timer = 0;

                foreach (var actor in machine.TargetFinder.InSightAllies)
                {
                    if (actor == null) { continue; }
                    // Compares squared distance against squared LOS, which gives the same result
                    // as a plain distance check without a square root.
                    var sqrDistance = (actor.CachedTransform.position - machine.CachedTransform.position).sqrMagnitude;

                    if (sqrDistance <= machine.LOS * machine.LOS)
                    {
                        // With a percentage of 0.018 and a master max health of 1000, each ally in
                        // range gets 18 per pulse.
                        var healValue = _healingPercentage * _minion.Master.Health.MaxHealth;

                        Messenger.Broadcast<int, float>("hchange", actor.gameObject.GetInstanceID(), healValue);
                    }
                }
            }
        }

        public override void Exit()
        {
            base.Exit();
        }
    }
}
