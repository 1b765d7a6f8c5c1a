/*
 * Deals area damage, at once, over time or on a Spine animation event, to enemies inside a circle
 * around _center or this object. Begin resets the timers and, when no animation is named, hits
 * straight away. Run then either plays the named animation until it ends or ticks the period and
 * duration timers. With an animation, hits come only from OnAttack, which Start subscribes to the
 * caster's AnimationState and OnDisable unsubscribes. Every hit goes through Damage, which fills
 * the shared _targets buffer and hands each actor found to _damageDealer.
 */
using Framework.Character;
using UnityEngine;
using Framework.Skill;
using TelraNor.EventSystem;
using TelraNor.TaskManagement;
using Framework.Damage;
using TelraNor.Extensions;
using TelraNor.Inspector;
using Framework.Status;
using Spine;

namespace Framework.Tasks
{
    public class AreaDamageTask : SkillTask
    {
        /// <summary>
        /// Caps how many colliders one query can return, because Awake sizes the _targets buffer
        /// from it; setting TargetNumber after Awake does not resize that buffer.
        /// </summary>
        [SerializeField] private int _targetNumber = 10;
        [SerializeField] private GameObject _hitEffect;
        [SerializeField] private GameObject _lastHitEffect;
        [SerializeField] private LayerMask _enemyMask;
        [SerializeField] private DamageDealer _damageDealer;
        [SerializeField] private Transform _center;
        [SerializeField, Range(0, 30)] private float _radius;
        [SerializeField] private string _animationName;
        [SerializeField] private string _eventName;
        /// <summary>
        /// The timed mode runs only when no animation is named and _duration is above 0; a _period
        /// of 0 then deals damage on every Run frame.
        /// </summary>
        [SerializeField, Range(0, 10), Header("Become overtime damage if period > 0")] private float _duration;
        [SerializeField, Range(0, 10)] private float _period;

        private EventData _attackEventData;
        public int TargetNumber
        {
            get { return _targetNumber; }
            set { _targetNumber = value; }
        }
        private Collider2D[] _targets;
        private float _periodTimer;
        private float _durationTimer;

        private void OnDisable()
        {
            // Start subscribes only when the event was found, so the handler is removed only in
            // that case.
            if (_attackEventData != null)
            {
                Caster.AnimationEngine.AnimationState.Event -= OnAttack;
            }
        }

        protected override void Awake()
        {
            base.Awake();

            // Allocated once and reused by every Damage call, so area queries allocate no array.
            _targets = new Collider2D[_targetNumber];
            if (_damageDealer == null)
            {
                _damageDealer = GetComponent<DamageDealer>();
            }
        }

        private void Start()
        {
            // The handler is attached only when the named event exists on the caster's animation
            // data; otherwise this task never deals event-driven damage.
            if (_eventName.IsNotEmpty())
            {
                _attackEventData = Caster.AnimationEngine.FindEvent(_eventName);
                if (_attackEventData != null)
                {
                    Caster.AnimationEngine.AnimationState.Event += OnAttack;
                }
            }
        }

        public override void Begin()
        {
            base.Begin();

            if (Caster != null)
            {
                // The serialized _enemyMask is overwritten by the caster's enemy layers on each
                // Begin; the inspector value is used only when Caster is null.
                _enemyMask = Caster.EnemyLayerMask;
            }

            _periodTimer = 0;
            _durationTimer = 0;

            // Without an animation the first hit lands in Begin, before any Run frame; with
            // _duration at 0 that single hit is the whole task.
            if (!_animationName.IsNotEmpty())
            {
                Damage();
            }

            if (!_animationName.IsNotEmpty() && _duration == 0)
            {
                IsCompleted = true;           
            }
        }

        public override void Run()
        {
            base.Run();

            // When an animation is named, damage comes only from OnAttack and _duration and
            // _period are ignored; the task ends when the non-looping animation completes.
            if (_animationName.IsNotEmpty())
            {
                if (Caster.AnimationEngine.EnsureSetAnimation(_animationName, false))
                {
                    if (Caster.AnimationEngine.IsCurrentAnimationComplete)
                    {
                        IsCompleted = true;
                    }
                }
            }
            else
            {
                // With _duration 2 and _period 0.5, Begin hits once, then roughly every 0.5 s
                // another hit lands, until _durationTimer passes 2; exact counts depend on frame
                // times.
                if (_duration > 0)
                {
                    _periodTimer += Time.deltaTime;
                    _durationTimer += Time.deltaTime;

                    if (_periodTimer >= _period)
                    {
                        _periodTimer = 0;
                        Damage();
                    }

                    if (_durationTimer >= _duration)
                    {
                        _durationTimer = 0;
                        IsCompleted = true;
                    }
                }
            }
        }

        private void Damage()
        {
            //reset
            for (var i = 0; i < _targets.Length; i++)
            {
                _targets[i] = null;
            }

            // Broadcast on every Damage call, even when nothing is hit; -999 stands in as the
            // skill id when no Skill is set.
            Messenger.Broadcast("tryattack", Caster, Skill != null ? Skill.Id : -999);
            var center = _center != null ? _center.position : transform.position;
            center.z = 0;
            // The query writes at most _targets.Length colliders into the first q slots; the
            // clearing loop above keeps colliders from an earlier call from being hit again.
            var q = Physics2D.OverlapCircleNonAlloc(center, _radius, _targets, _enemyMask);
            if (q > 0)
            {
                foreach (var col in _targets)
                {
                    // Each collider is also filtered by InsideCircle on its transform position,
                    // with the same center and radius as the overlap query.
                    if (col != null && col.transform.position.InsideCircle(center, _radius))
                    {
                        var actor = col.GetComponent<Actor>();
                        if (actor != null)
                        {
                            // The "hit" broadcast goes out before DealDamage, whatever that call
                            // then returns.
                            Messenger.Broadcast("hit", Caster, actor.gameObject.GetInstanceID(), Skill != null ? Skill.Id : -999);
                            if (_damageDealer != null)
                            {
                                bool _;
                                var result = _damageDealer.DealDamage(Caster, actor, Skill != null ? Skill.Id : -999, out _);
                                if (result)
                                {
                                    var actorPosition = actor.CenterPosition;
                                    // The out flag from DealDamage chooses between the last-hit
                                    // effect and the normal hit effect; no effect spawns when
                                    // DealDamage returns false.
                                    if (_)
                                    {
                                        if (_lastHitEffect != null)
                                        {
                                            var hiteffect = PoolFactory.Spawn(_lastHitEffect, actorPosition, Quaternion.identity);
                                            // Turns the effect's right axis to point from this
                                            // object toward the struck actor.
                                            hiteffect.transform.right = Vector3.Normalize(actorPosition - transform.position);
                                        }
                                    }
                                    else
                                    {
                                        if (_hitEffect != null)
                                        {
                                            var hiteffect = PoolFactory.Spawn(_hitEffect, actorPosition, Quaternion.identity);
                                            hiteffect.transform.right = Vector3.Normalize(actorPosition - transform.position);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        private void OnAttack(TrackEntry trackEntry, Spine.Event e)
        {
            // The handler receives every event on the caster's animation state, so it acts only
            // for this task's event while the named animation is playing.
            if (!ReferenceEquals(_attackEventData, e.data) || !Caster.AnimationEngine.IsPlaying(_animationName))
            {
                return;
            }

            Damage();
        }
    }
}
