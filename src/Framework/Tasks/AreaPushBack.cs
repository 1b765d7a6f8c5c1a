/*
 * Pushes every Actor within a radius straight away from this object in a single step when the task
 * begins, then completes. Up to _targetNumber colliders on _targetMask are gathered into a buffer
 * allocated in Awake. Each actor is tweened linearly to a point _pushDistance further along the
 * line from this object to the actor, taking _pushDuration seconds.
 */
using System;
using Framework.Character;
using Framework.Skill;
using TelraNor.Extensions;
using TelraNor.Inspector;
using TelraNor.TaskManagement;
using UnityEngine;

namespace Framework.Tasks
{
    public class AreaPushBack : Task
    {
        [SerializeField]
        private LayerMask _targetMask;

        [SerializeField]
        private float _radius = 2;

        [SerializeField]
        private int _targetNumber = 3;

        private Collider2D[] _targetColliders;

        [SerializeField]
        private float _pushDistance = 1;

        [SerializeField]
        private float _pushDuration = 1;

        protected override void Awake()
        {
            base.Awake();
            _targetColliders = new Collider2D[_targetNumber];
        }


        public override void Begin()
        {
            base.Begin();
            var count = Physics2D.OverlapCircleNonAlloc(transform.position, _radius, _targetColliders, _targetMask);
            if (count > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    var target = _targetColliders[i];
                    if (target != null)
                    {
                        var actor = target.GetComponent<Actor>();
                        if (actor != null)
                        {
                            // Normalizing keeps the push length at _pushDistance whatever the
                            // actor's distance; an actor exactly at this object's position yields
                            // a zero direction and is not moved.
                            var direction = Vector3.Normalize(actor.CachedTransform.position - transform.position);
                            var destinaion = actor.CachedTransform.position + direction * _pushDistance;
                            actor.MovementEngine.ForceMoveTweening(destinaion, _pushDuration, null, true, true, LeanTweenType.linear);
                        }
                    }
                }
            }
            IsCompleted = true;
        }
    }
}
