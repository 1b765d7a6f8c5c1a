/*
 * Patrols an actor through the children of a root transform, treating them as an ordered list of
 * waypoints. Initialize picks the starting child, fixed or random, and can teleport the actor onto
 * it. Execute then runs toward the current waypoint; on arrival it fires _onReachWaypoint,
 * switches to the idle animation and waits before choosing the next waypoint. The next waypoint is
 * either the following child, wrapping back to 0, or a random child, and each choice draws a new
 * wait. Enter clears only the arrival flag and the timer, so re-entering the state resumes the
 * patrol at the current waypoint.
 */
using UnityEngine;
using TelraNor.StateMachine;
using UnityEngine.Events;
using TelraNor.Inspector;
using TelraNor.Extensions;

namespace Framework.Character
{
    public class ActorPatrolWaypoint : State<Actor>
    {
        private Transform _currentWaypoint;
        private int _currentIndex;
        private bool _reachWaypoint;
        private float _delayTimer;
        /// <summary>
        /// This is the wait at the waypoint that GetNextWaypoint last returned. It stays 0 until
        /// GetNextWaypoint is first called.
        /// </summary>
        private float _currentDelay;

        [SerializeField]
        private Transform _waypoints;

        [SerializeField]
        private string _idleAnimation = "idle";

        [SerializeField]
        private string _runAnimation = "run";

        [SerializeField]
        private bool _randomStartingIndex = false;

        /// <summary>
        /// Initialize overwrites this when _randomStartingIndex is set. Otherwise it must be a
        /// valid child index of _waypoints, because it goes straight to GetChild.
        /// </summary>
        [SerializeField, HideConditional("_randomStartingIndex", false)]
        private int _startingIndex;

        [SerializeField]
        private bool _startAtWaypoint = true;

        [SerializeField]
        private bool _randomNextWaypoint = false;

        [SerializeField, Range(0f, 10f)]
        private float _delayNextWaypointTime = 1f;

        [SerializeField, Range(0f, 10f)]
        private float _randomDelay;

        [SerializeField]
        private UnityEvent _onReachWaypoint;

        public ActorPatrolWaypoint() : base()
        {
        }

        public Transform WaypointRoot
        {
            get
            {
                return _waypoints;
            }
            set
            {
                _waypoints = value;
            }
        }

        /// <summary>
        /// Setting this does not change _currentWaypoint. The value only serves as the base from
        /// which GetNextWaypoint steps in sequential mode.
        /// </summary>
        public int CurrentWayPointIndex
        {
            get
            {
                return _currentIndex;
            }
            set
            {
                _currentIndex = value;
            }
        }

        public bool ReachWayPoint
        {
            get
            {
                return _reachWaypoint;
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            if (_randomStartingIndex)
            {
                // The integer overload of Random.Range excludes its maximum, so the result is a
                // valid child index from 0 to childCount - 1.
                _startingIndex = UnityEngine.Random.Range(0, _waypoints.childCount);
            }
            SetCurrentWaypoint(_startingIndex);
        }

        public void SetCurrentWaypoint(int index)
        {
            _currentIndex = index;
            _currentWaypoint = _waypoints.GetChild(_currentIndex);
            if (_startAtWaypoint)
            {
                // Placing the actor directly on the waypoint lets the first Execute register
                // arrival without running there.
                machine.CachedTransform.position = _currentWaypoint.position;
            }
        }

        public override void Enter()
        {
            base.Enter();
            _reachWaypoint = false;
            _delayTimer = 0f;
        }

        public override void Execute()
        {
            base.Execute();

            if (_currentWaypoint != null)
            {
                if (!_reachWaypoint)
                {
                    machine.AnimationEngine.ChangeAnimation(_runAnimation, true);
                    machine.MovementEngine.MoveTo(_currentWaypoint.position);
                    if (machine.CachedTransform.position.Compare(_currentWaypoint.position))
                    {
                        _reachWaypoint = true;
                        // The _reachWaypoint flag set just above makes the event fire once per
                        // arrival, not once per frame spent at the waypoint.
                        _onReachWaypoint.Invoke();
                        machine.AnimationEngine.ChangeAnimation(_idleAnimation, true);
                    }
                }
                else
                {
                    // The timer counts only while the actor waits at a reached waypoint. Reaching
                    // _currentDelay selects the next waypoint and resumes running.
                    _delayTimer += Time.deltaTime;
                    if (_delayTimer >= _currentDelay)
                    {
                        _delayTimer = 0f;
                        _currentWaypoint = GetNextWaypoint();
                        _reachWaypoint = false;
                    }
                }
            }
        }

        private Transform GetNextWaypoint()
        {
            // Example: with _delayNextWaypointTime at 1 and _randomDelay at 0.5, the wait at the
            // returned waypoint falls between 1 and 1.5 seconds.
            _currentDelay = _delayNextWaypointTime + UnityEngine.Random.Range(0f, _randomDelay);
            if (_randomNextWaypoint)
            {
                // A random choice can return the same index again, in which case the actor arrives
                // at once and waits again.
                _currentIndex = UnityEngine.Random.Range(0, _waypoints.childCount);
            }
            else
            {
                // Example: with 4 children, sequential mode visits indices 0, 1, 2, 3, 0 and so
                // on.
                if (_currentIndex == _waypoints.childCount - 1)
                {
                    _currentIndex = 0;
                }
                else
                {
                    _currentIndex++;
                }
            }
            return _waypoints.GetChild(_currentIndex);
        }
    }
}
