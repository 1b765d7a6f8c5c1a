/*
 * A state that makes an actor flee the nearest living enemy in sight. Each Execute keeps or picks
 * a threat and runs toward a point Distance away from it on the far side. It returns to the
 * default state once far enough away or when no threat is left. Exit clears the threat and starts
 * a cooldown that Update counts up, and IsCooldowning exposes it to outside code.
 */
using TelraNor.StateMachine;
using UnityEngine;

namespace Framework.Character
{
    /// <summary>
    /// Runs away from CurrentThreat until it is Distance away, then hands back to the default
    /// state. After leaving, the state cools down for _cooldown seconds.
    /// </summary>
    [DisallowMultipleComponent]
    public class ActorKeepDistanceState : State<Actor>
    {
        [SerializeField]
        [Range(0, 20)]
        private float _distance = 3f;

        [SerializeField]
        [Range(0, 20)]
        private float _cooldown = 2f;

        [SerializeField]
        private string _runAnimation = "run";

        private float _cooldownTimer;

        public bool IsCooldowning { get; private set; }

        public float Distance
        {
            get { return _distance; }
        }

        public Actor CurrentThreat { get; set; }

        /// <summary>
        /// The closest living enemy in sight, however far; null when none is in sight.
        /// </summary>
        public Actor FindPotentialThreat()
        {
            if (machine.TargetFinder == null)
            {
                return null;
            }

            Actor closest = null;
            // Squared distances avoid a square root, and MaxValue lets the first valid enemy win.
            // With enemies at squared distances 9 and 4, the one at 4 is kept; on a tie the first
            // one seen stays.
            float closestSqr = float.MaxValue;
            foreach (Actor enemy in machine.TargetFinder.InSightEnemy)
            {
                if (enemy == null || enemy.Die || !enemy.gameObject.activeInHierarchy)
                {
                    continue;
                }

                float sqr = (enemy.CachedTransform.position - machine.CachedTransform.position).sqrMagnitude;
                if (sqr < closestSqr)
                {
                    closestSqr = sqr;
                    closest = enemy;
                }
            }

            return closest;
        }

        public override void Execute()
        {
            base.Execute();

            // A threat that died is replaced, but one that only left sight or went inactive is
            // kept.
            if (CurrentThreat == null || CurrentThreat.Die)
            {
                CurrentThreat = FindPotentialThreat();
            }

            if (CurrentThreat == null)
            {
                machine.BackToDefaultState();
                return;
            }

            Vector3 away = machine.CachedTransform.position - CurrentThreat.CachedTransform.position;
            // Compared squared: with _distance 3, an actor 3 or more units away (sqr ≥ 9) stops
            // fleeing.
            if (away.sqrMagnitude >= _distance * _distance)
            {
                machine.BackToDefaultState();
                return;
            }

            // Standing on the threat, the actor backs off against its facing.
            Vector3 dir = away.sqrMagnitude > 0.0001f ? away.normalized : -machine.MovementEngine.FacingDirection;
            // The target is measured from the threat, not from the actor. An actor 1 unit right of
            // a threat at the origin with _distance 3 aims for x = 3, and Bound then applies the
            // movement area.
            Vector3 dest = machine.MovementEngine.Bound(CurrentThreat.CachedTransform.position + dir * _distance);
            machine.AnimationEngine.ChangeAnimation(_runAnimation, true);
            machine.MovementEngine.MoveTo(dest);
        }

        public override void Exit()
        {
            base.Exit();
            CurrentThreat = null;
            IsCooldowning = true;
            _cooldownTimer = 0f;
        }

        private void Update()
        {
            if (IsCooldowning)
            {
                _cooldownTimer += Time.deltaTime;
                if (_cooldownTimer >= _cooldown)
                {
                    IsCooldowning = false;
                }
            }
        }
    }
}
