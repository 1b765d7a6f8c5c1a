/*
 * Strikes several in-sight enemies in turn through the TaskRunner. Casting snapshots the enemies
 * and runs the tasks. After each completed run, the caster teleports beside a random remaining
 * enemy (front or rear side), faces it and runs the tasks again. It stops after `_executeTime`
 * follow-ups or when no enemies remain. With `_executeTime` 2 and enough enemies, the tasks run
 * three times: the cast plus two follow-ups.
 */
using UnityEngine;
using System.Collections.Generic;

using TelraNor.TaskManagement;
using TelraNor.Util;

using Framework.Character;

namespace Framework.Skill
{
    public class MultiTargetSkill : BaseSkill
    {
        [SerializeField] [Range(0, 20)] private int _executeTime;

        /// <summary>
        /// Fetched in Awake, which Unity runs before OnEnable, so the subscription in OnEnable
        /// finds it set.
        /// </summary>
        private TaskRunner _taskRunner;
        private int _executeCount;
        private List<Actor> _possibleTargets;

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
            _executeCount = 0;
            _possibleTargets.Clear();
            foreach (Actor item in Caster.TargetFinder.InSightEnemy)
            {
                _possibleTargets.Add(item);
            }

            // Looping
            if (_taskRunner != null && !_taskRunner.IsRunning)
            {
                _taskRunner.RunTask();
            }
        }

        public override void Reset()
        {
            base.Reset();
            // Resetting also halts any task in progress, so no completion arrives for the reset
            // run.
            _taskRunner.StopTask();
        }

        protected override void OnExit()
        {
            base.OnExit();
        }

        private void OnComplete()
        {
            // The count tracks follow-up runs only, so the first run from OnCasting is not
            // counted.
            if (_executeCount == _executeTime)
            {
                IsExecuting = false;
            }
            else
            {
                ++_executeCount;
                Actor crtActor = QueryTarget();
                if (crtActor != null)
                {
                    TeleportNextTo(crtActor);
                    _taskRunner.RunTask();
                }
                else
                {
                    IsExecuting = false;
                }
            }
        }

        private void TeleportNextTo(Actor target)
        {
            // Each side is chosen with a 50% chance. The position is pushed outward from the
            // target's front or rear by half the caster's width along the target's facing.
            Caster.MovementEngine.Teleport(MathUtils.RandomBoolean(0.5f) ? target.FrontPosition + (target.MovementEngine.FacingDirection * Caster.Width / 2) : target.RearPosition - (target.MovementEngine.FacingDirection * Caster.Width / 2));
            Caster.MovementEngine.LookAt(target.CachedTransform.position);
        }

        private Actor QueryTarget()
        {
            // Once every snapshotted enemy has been used, null is returned and OnComplete ends the
            // skill.
            if (_possibleTargets.Count == 0)
            {
                return null;
            }

            // Each enemy is drawn at most once per cast, because it is removed from the snapshot
            // when chosen.
            Actor target = _possibleTargets[UnityEngine.Random.Range(0, _possibleTargets.Count)];
            _possibleTargets.Remove(target);

            return target;
        }
    }
}
