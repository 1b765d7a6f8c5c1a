/*
 * A wandering state. Enter picks one random point in the movement bound and resets the timer and
 * flags, and each Execute walks there with the run animation, switching to idle on arrival.
 * Neither flag ends the state itself; outside code reads them to decide.
 */
using TelraNor.Extensions;
using TelraNor.StateMachine;
using TelraNor.Util;
using UnityEngine;

namespace Framework.Character
{
    /// <summary>
    /// Walks to a random point of the movement bound picked on Enter. ReachTaget turns true on
    /// arrival and IsMovingDurationEnd once _movingDuration seconds have passed since Enter.
    /// </summary>
    public class ActorRandomMovement : State<Actor>
    {
        [SerializeField]
        [Range(0, 60)]
        private float _movingDuration = 5f;

        [SerializeField]
        private string _runAnimation = "run";

        [SerializeField]
        private string _idleAnimation = "idle";

        private Vector3 _destination;
        private float _timer;

        public bool IsMovingDurationEnd { get; private set; }

        public bool ReachTaget { get; private set; }

        public override void Enter()
        {
            base.Enter();
            _timer = 0f;
            IsMovingDurationEnd = false;
            ReachTaget = false;
            _destination = machine.MovementEngine.MovementBound.RandomPointInBound2D();
        }

        public override void Execute()
        {
            base.Execute();

            _timer += Time.deltaTime;
            // The timer keeps running after arrival, so IsMovingDurationEnd turns true after
            // _movingDuration seconds whether or not the point was reached.
            if (_timer >= _movingDuration)
            {
                IsMovingDurationEnd = true;
            }

            if (ReachTaget)
            {
                return;
            }

            machine.AnimationEngine.ChangeAnimation(_runAnimation, true);
            machine.MovementEngine.MoveTo(_destination);
            // Arrival uses a 0.0001 tolerance on the position; after it, Execute returns early and
            // stops moving.
            if (machine.CachedTransform.position.Compare(_destination, 0.0001))
            {
                ReachTaget = true;
                machine.AnimationEngine.ChangeAnimation(_idleAnimation, true);
            }
        }
    }
}
