/*
 * Pulls actors inside a radius toward a pull point while the task runs. Begin queries the circle
 * once, stores each non-static Actor it hits, and turns pulling on; if nothing overlaps, it
 * completes at once instead. Each Run moves every stored actor toward _pullPoint at _pullSpeed,
 * and End releases them.
 */
using System;
using System.Collections.Generic;
using Framework.Character;
using Framework.Skill;
using Framework.Status;
using TelraNor.Extensions;
using TelraNor.Inspector;
using TelraNor.TaskManagement;
using TelraNor.Util;
using UnityEngine;

namespace Framework.Tasks
{
    public class BlackHole : Task
    {
        [SerializeField]
        private LayerMask _targetMask;

        [SerializeField]
        [Range(0, 1000)]
        private float _pullSpeed = 100;

        [SerializeField]
        private Transform _pullPoint;

        [SerializeField]
        private float _radius;

        [SerializeField]
        private int _targetNumber = 10;

        /// <summary>
        /// Cached transform used as the query centre; the pull destination is _pullPoint, which may
        /// be a different object.
        /// </summary>
        private Transform _trans;

        private Collider2D[] _targets;

        /// <summary>
        /// Actors caught by the latest query. It is filled in Begin, read on every Run and emptied
        /// in End, with capacity preset to _targetNumber.
        /// </summary>
        private List<Actor> _pullActors;

        private bool _pull;

        protected override void Awake()
        {
            base.Awake();
            _trans = transform;
            _targets = new Collider2D[_targetNumber];
            _pullActors = new List<Actor>(_targetNumber);
        }

        

        public override void Begin()
        {
            base.Begin();
            // Cleared before querying so Run only pulls after a query that actually found
            // colliders.
            _pull = false;
            QueryTargets();
        }

        public override void End()
        {
            base.End();
            foreach (var actor in _pullActors)
            {
                // On End, every caught actor has its skill lock cleared, and its movement lock too
                // unless a status with BLOCK_MOVEMENT still applies. The list is then emptied so
                // the next Begin starts fresh.
                if (actor.StatusEngine == null || !actor.StatusEngine.HasStatusWithTag(StatusTag.BLOCK_MOVEMENT))
                {
                    actor.MovementEngine.BlockMovement = false;
                }
                if (actor.SkillEngine != null)
                {
                    actor.SkillEngine.IsLocked = false;
                }
            }
            _pullActors.Clear();
        }

        public override void Run()
        {
            base.Run();
            if (_pull)
            {
                foreach (var pullActors in _pullActors)
                {
                    if (pullActors != null)
                    {
                        // The raw offset to the pull point is passed, so its length shrinks as the
                        // actor nears the point; how speed is applied to it is up to
                        // MoveDirection.
                        pullActors.MovementEngine.MoveDirection(_pullPoint.position - pullActors.CachedTransform.position, _pullSpeed);
                    }
                }
            }
        }


        private void QueryTargets()
        {
            var count = Physics2D.OverlapCircleNonAlloc(_trans.position, _radius, _targets, _targetMask);
            if (count > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    var target = _targets[i];
                    // Static objects on the target layers are skipped, so level geometry is never
                    // added to the pull list.
                    if (target != null && !target.gameObject.isStatic)
                    {
                        var actor = target.GetComponent<Actor>();
                        if (actor != null)
                        {
                            _pullActors.Add(actor);
                        }
                    }
                }
                // Set whenever any collider overlapped, even if none carried an Actor; in that
                // case Run has nothing to move.
                _pull = true;
            }
            else
            {
                IsCompleted = true;
            }
        }
    }
}
