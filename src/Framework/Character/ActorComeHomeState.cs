/*
 * Walks the actor back to a home Actor. Enter interrupts all skills and starts a cooldown timer.
 * Each Execute plays the looping run animation, moves toward home, and returns to the default
 * state once inside `_interruptRadius`, or at once if there is no home. Exit turns the graphic
 * using the vector from home to the actor. The cooldown flag is public and is counted down in
 * Update.
 */
using TelraNor.StateMachine;
using UnityEngine;

namespace Framework.Character
{
    [DisallowMultipleComponent]
    public class ActorComeHomeState : State<Actor>
    {
        [SerializeField]
        private Actor _homeActor;

        [SerializeField]
        [Range(0, 20)]
        private float _cooldown;

        [SerializeField]
        [Range(0, 10)] private float _interruptRadius = 3;

        public Actor Home
        {
            get { return _homeActor; }
            set { _homeActor = value; }
        }

        private bool _reachTarget;
        public bool IsCoodowning { get; set; }

        private float _cooldownTimer;

        private Vector3 _dest;

        public override void Enter()
        {
            base.Enter();
            machine.SkillEngine.InterrupAllSkills();
            _cooldownTimer = 0f;
            IsCoodowning = true;
        }

        public override void Execute()
        {
            base.Execute();
            if (_homeActor != null)
            {
                machine.AnimationEngine.ChangeAnimation("run", true);
                machine.MovementEngine.MoveTo(_homeActor.CachedTransform.position);
                // Uses squared distance to avoid a square root. With radius 3 the limit is 9, so a
                // squared distance of 8 ends the trip.
                var dist = Vector3.SqrMagnitude(_homeActor.CachedTransform.position - machine.CachedTransform.position);
                if (dist <= _interruptRadius * _interruptRadius)
                {
                    machine.BackToDefaultState();
                }
            }
            else
            {
                machine.BackToDefaultState();
            }
        }

        public override void Exit()
        {
            base.Exit();
            if (_homeActor != null)
            {
                machine.MovementEngine.SyncGraphicDirection(machine.CachedTransform.position - _homeActor.CachedTransform.position);
            }
        }

        /// <summary>
        /// The timer advances every frame while the flag is set, whether or not this state is
        /// current. With a cooldown of 5, the flag clears once 5 seconds have built up.
        /// </summary>
        private void Update()
        {
            if (IsCoodowning)
            {
                _cooldownTimer += Time.deltaTime;
                if (_cooldownTimer >= _cooldown)
                {
                    IsCoodowning = false;
                }
            }
        }
    }
}
