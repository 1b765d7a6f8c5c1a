/*
 * Chains a strike across enemies. Casting snapshots the enemies in sight, then repeatedly picks a
 * random remaining one, tweens the caster to its back, faces it and runs the attached TaskRunner.
 * When the task completes, OnComplete starts the next jump. This repeats until TargetNumber jumps
 * have happened or no targets remain. Each jump lowers the damage modifier further, and OnExit
 * resets the modifier and stops the task.
 */
using System.Collections.Generic;
using TelraNor.TaskManagement;
using Framework.Character;
using Framework.Tasks;
using Framework.Damage;

namespace Framework.Skill
{
    using UnityEngine;

    public class ShadowSlash : BaseSkill
    {
        [SerializeField, Range(0, 20)]
        int _executeTime;

        [SerializeField]
        DamageDealer _damageDealer;

        /// <summary>
        /// Fraction of damage removed per jump, multiplied by the number of jumps made so far.
        /// </summary>
        [SerializeField, Range(0, 1f)]
        float _damagePercentageLostPerJump;

        TaskRunner _taskRunner;

        int _executeCount;
        /// <summary>
        /// Snapshot of targets for this cast. Picked targets are removed, so no enemy is struck
        /// twice in one cast.
        /// </summary>
        List<Actor> _possibleTargets;
        Actor _currentTarget;

        public int TargetNumber
        {
            get
            {
                return _executeTime;
            }
            set
            {
                _executeTime = value;
            }
        }

        /// <summary>
        /// _taskRunner is set in Awake, which Unity runs before OnEnable, so the subscription here
        /// has a runner to attach to.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();

            _taskRunner.OnComplete += OnComplete;
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            _taskRunner.OnComplete -= OnComplete;
        }

        protected override void Awake()
        {
            base.Awake();

            _taskRunner = GetComponent<TaskRunner>();
            _possibleTargets = new List<Actor>(10);
        }

        protected override void OnCasting()
        {
            base.OnCasting();

            _currentTarget = null;
            _executeCount = 0;
            _possibleTargets.Clear();

            // Targets are copied so that removals in QueryTarget do not touch the finder's
            // collection.
            foreach (var target in Caster.TargetFinder.InSightEnemy)
            {
                _possibleTargets.Add(target);
            }

            JumpNext();
        }

        public override void Reset()
        {
            base.Reset();

            _taskRunner.StopTask();
        }

        protected override void OnExit()
        {
            base.OnExit();

            // Reset damage loss when finishing casting.
            _damageDealer.DamageSource.SetModifierValue(0, 0);

            _taskRunner.StopTask();
        }

        void OnComplete()
        {
            JumpNext();
        }

        // Jump between targets and inflict AOE damages
        void JumpNext()
        {          
            // A TargetNumber of 0 ends the cast before any jump.
            if(_executeCount == _executeTime)
            {
                IsExecuting = false;
                return;
            }

            _executeCount++;
            // With 0.1 lost per jump, the first jump sets -0.1 and the third sets -0.3.
            _damageDealer.DamageSource.SetModifierValue(0, -_damagePercentageLostPerJump * _executeCount);

            _currentTarget = QueryTarget();
            if (_currentTarget != null)
            {
                TeleportNextTo(_currentTarget);
            }
            else
            {
                IsExecuting = false;
            }
        }

        void TeleportNextTo(Actor target)
        {         
            // Teleport next to randomly picked target and face it.

            var jumpPosition = target.RearPosition - target.MovementEngine.FacingDirection * Caster.Width / 2;
            // The landing point is half the caster's width beyond the target's rear position,
            // against its facing direction. The completion callback continues the chain.
            Caster.MovementEngine.ForceMoveTweening(jumpPosition, 0.1f, OnCompleteMoveToNextTarget, false, true);
        }

        // Invoked when finishing teleporting to next position
        void OnCompleteMoveToNextTarget()
        {
            if (_currentTarget != null)
            {
                // Look at target position
                Caster.MovementEngine.LookAt(_currentTarget.CachedTransform.position);
                _taskRunner.RunTask();
            }
            else
            {
                // If target dead during teleporting, pick another target.
                JumpNext();
            }
        }

        // Randomly pick target from enemy list
        Actor QueryTarget()
        {
            if (_possibleTargets.Count == 0)
            {
                return null;
            }

            // Integer Random.Range excludes the upper bound, so every remaining target can be
            // picked.
            var target = _possibleTargets[Random.Range(0, _possibleTargets.Count)];

            _possibleTargets.Remove(target);

            return target;
        }
    }
}
