/*
 * Pulls enemies standing within an angle range of the caster's facing toward _pullPoint.
 * QueryTargets finds those enemies, interrupts and locks their skills, and stores them in
 * _pullActors. It runs at once in Begin when no animation is named, or later from the named
 * animation event. Run moves every stored actor toward the pull point each frame, and End unlocks
 * them and empties the list.
 */
using System.Collections.Generic;
using Framework.Character;
using TelraNor.Extensions;
using UnityEngine;
using Spine;

namespace Framework.Tasks
{
    public class PullTask : SkillTask
    {
        [SerializeField] private string _animation;
        [SerializeField, Range(0, 1000)] private float _pullSpeed = 100f;
        [SerializeField] private string _eventName;
        [SerializeField] private int _targetNumber = 10;
        [SerializeField] private Transform _pullPoint;
        [SerializeField] private float _radius;
        /// <summary>
        /// Vector3.Angle gives an unsigned 0 to 180, so a negative minimum acts like 0; a range of
        /// 0 to 60 selects a 120 degree cone centered on the facing direction.
        /// </summary>
        [SerializeField, Header("Angle from -180 to 180 degrees")] private float _angleMin;
        [SerializeField] private float _angleMax;

        private Collider2D[] _targets;
        private EventData _eventData;
        private List<Actor> _pullActors; 
        private bool _pull;

        protected override void Awake()
        {
            base.Awake();

            _targets = new Collider2D[_targetNumber];
            // The list lives across uses and is emptied only in End, which also releases the
            // actors it holds.
            _pullActors = new List<Actor>(_targetNumber);
        }

        private void Start()
        {
            if (_eventName.IsNotEmpty())
            {
                _eventData = Caster.AnimationEngine.FindEvent(_eventName);
                // The handler is attached whenever an event name is set; OnAttack compares event
                // data by reference, so it acts only if the event was found.
                Caster.AnimationEngine.AnimationState.Event += OnAttack;
            }
        }

        public override void Begin()
        {
            base.Begin();

            _pull = false;

            // Without an animation the targets are gathered immediately; the task then runs until
            // the pulled targets have arrived, or ends at once when no target was found.
            if (!_animation.IsNotEmpty())
            {
                QueryTargets();
            }
        }

        public override void End()
        {
            base.End();

            // Every actor gathered in this use gets its movement unblocked and its SkillEngine
            // unlocked.
            foreach (var a in _pullActors)
            {
                a.MovementEngine.BlockMovement = false;
                if (a.SkillEngine != null)
                {
                    a.SkillEngine.IsLocked = false;
                }
            }

            _pullActors.Clear();
	}

        public override void Run()
        {
            base.Run();

            if (_animation.IsNotEmpty())
            {
                if (Caster.AnimationEngine.EnsureSetAnimation(_animation, false))
                {
                    if (Caster.AnimationEngine.IsCurrentAnimationComplete)
                    {
                        IsCompleted = true;
                    }
                }
            }

            if (_pull)
            {
                // A target is done once it stands on the pull point or cannot be moved.
                bool moving = false;
                foreach (var target in _pullActors)
                {
                    moving |= target.MovementEngine.MoveTo(_pullPoint.position, _pullSpeed) && !target.CachedTransform.position.Compare(_pullPoint.position);
                   
                }
                // With an animation, only the animation's end completes the task, and End then
                // releases actors still on their way.
                if (!moving && !_animation.IsNotEmpty())
                {
                    IsCompleted = true;
                }
            }
	}

        private void QueryTargets()
        {
            for (var i = 0; i < _targets.Length; i++)
            {
                _targets[i] = null;
            }

            // The circle is centered on the caster, not on _pullPoint, and returns at most
            // _targetNumber colliders.
            var q = Physics2D.OverlapCircleNonAlloc(Caster.CachedTransform.position, _radius, _targets, Caster.EnemyLayerMask);
            if (q > 0)
            {
                foreach (var col in _targets)
                {
                    if (col != null)
                    {
                        var actor = col.GetComponent<Actor>();
                        if (actor != null)
                        {
                            // The reference direction is the caster's right axis flipped by
                            // DirectionSign, that is, the way it faces.
                            var angle = Vector3.Angle(Caster.MovementEngine.DirectionSign * Caster.CachedTransform.right, actor.CachedTransform.position - Caster.CachedTransform.position);
                            if (_angleMin <= angle && angle <= _angleMax)
                            {
                                if (actor.SkillEngine != null)
                                {
                                    // A caught actor's current skill is interrupted and its
                                    // SkillEngine locked until End releases it.
                                    actor.SkillEngine.InteruptCurrentSkill();
                                    actor.SkillEngine.IsLocked = true;
                                }

                                _pullActors.Add(actor);
                            }
                        }
                    }
                }

                // Set whenever the query found any collider, even if none passed the angle filter;
                // with no animation the task then ends on the next Run.
                _pull = true;
            }
            else
            {
                // Finding no collider ends the task at once, even when this runs from the
                // animation event before the animation has finished.
                IsCompleted = true;
            }
        }

        private void OnAttack(TrackEntry trackEntry, Spine.Event e)
        {
            if (ReferenceEquals(_eventData, e.data) && Caster.AnimationEngine.IsPlaying(_animation))
            {
                QueryTargets();
            }
        }
    }
}
