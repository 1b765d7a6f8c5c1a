/*
 * Applies a set of status prefabs either to the caster or to a capped number of colliders on the
 * target layers within a radius, optionally filtered by tag. Casting puts the caster into the cast
 * state and blocks movement. Statuses are applied at once when there is no casting animation or no
 * event name; otherwise they are applied when the named Spine event fires during the casting
 * animation. Execution ends on its own when the casting animation completes, or immediately
 * without one, and OnExit restores movement and the default state. Applied statuses carry this
 * component's instance id so ClearAllBuff can remove them.
 */
using Framework.Character;
using Framework.Status;
using TelraNor.Extensions;
using TelraNor.Inspector;
using Spine;
using UnityEngine;

namespace Framework.Skill
{
    public class Buff : BaseSkill, IBuffDuration
    {
        [SerializeField] private string _eventName;
        [SerializeField] private GameObject _effect;
        [SerializeField] private bool _selfBuff = false;

        [SerializeField] 
        [HideConditional("_selfBuff", false)]
        private bool _targetEnemy;

        [SerializeField] 
        [HideConditional("_selfBuff", false)]
        private int _targetNumber = 1;

        [SerializeField] private float _radius;
        [SerializeField] private bool _usingTagFilter;

        [SerializeField] 
        [Tag] 
        private string _tag;

        [SerializeField] private GameObject[] _statuses;
        [SerializeField] private LayerMask _targetMask;

        private EventData _eventData;
        /// <summary>
        /// Fixed-size buffer for OverlapCircleNonAlloc, sized to _targetNumber, which caps how many
        /// colliders one buff can reach. It also records who was buffed, for ClearAllBuff.
        /// </summary>
        private Collider2D[] _targets;

        public GameObject[] Statuses {
            get { return _statuses; }
        }

        /// <summary>
        /// Keeps OnExecuting from ending execution a second time after the animation has finished.
        /// </summary>
        private bool _runAnim = false;

        protected override void Awake()
        {
            base.Awake();
            if (!_selfBuff) {
                // Self buffs get no target buffer. Buffing and ClearAllBuff touch the buffer only
                // when _selfBuff is false.
                _targets = new Collider2D[_targetNumber];
            }
            // Enemy targeting replaces the serialized mask with the caster's enemy mask. Otherwise
            // the caster's own layer is added to the serialized mask.
            if (_targetEnemy) {
                _targetMask = Caster.EnemyLayerMask;
            }
            else {
                _targetMask.AddLayer(Caster.gameObject.layer);
            }
        }

        protected override void Start()
        {
            base.Start();
            // The handler is subscribed to every event of the caster's animation state, and only
            // when the named event exists. OnBuff filters for this skill's event.
            _eventData = Caster.AnimationEngine.FindEvent(_eventName);
            if (_eventData != null) {
                Caster.AnimationEngine.AnimationState.Event += OnBuff;
            }
        }

        protected override void OnCasting()
        {
            base.OnCasting();
            _runAnim = false;
            // The caster is stopped and its movement is blocked for the cast. OnExit lifts the
            // block.
            Caster.ChangeState<ActorCastSkillState>();
            Caster.MovementEngine.IsMoving = false;
            Caster.MovementEngine.BlockMovement = true;

            // Without a casting animation the buff lands immediately. Ending execution here runs
            // OnExit while still inside Cast.
            if (!CastingAnimation.IsNotEmpty()) {
                    Buffing();
                    IsExecuting = false;
                    return;
            }

            // With an animation but no event name, the buff lands at cast start, and the animation
            // only delays the end of execution.
            if (!_eventName.IsNotEmpty()) {
                Buffing();
            }
        }

        protected override void OnExecuting()
        {
            base.OnExecuting();
            // Ends execution once the casting animation is set and reports complete.
            if (!_runAnim && CastingAnimation.IsNotEmpty() && Caster.AnimationEngine.EnsureSetAnimation(CastingAnimation, false)) {
                if (Caster.AnimationEngine.IsCurrentAnimationComplete) {
                     _runAnim = true;
                    IsExecuting = false;
                }
            }
		}

		protected override void OnExit()
		{
			base.OnExit();
            // Movement stays blocked while the caster holds any status tagged BLOCK_MOVEMENT.
            if (!Caster.StatusEngine.HasStatusWithTag(StatusTag.BLOCK_MOVEMENT)) {
                Caster.MovementEngine.BlockMovement = false;
            }
            Caster.BackToDefaultState();
		}

        /// <summary>
        /// Removes all buff from this skill applied on targets.
        /// </summary>
        public void ClearAllBuff()
        {
            if (_selfBuff) {
                Caster.StatusEngine.ClearStatuses(GetInstanceID());
            } else {
                // Only slots filled by the most recent Buffing hold colliders, because Buffing
                // nulls the rest.
                for (int i = 0; i < _targets.Length; i++) {
                    if (_targets[i] != null) {
                        _targets[i].GetComponent<StatusEngine>().ClearStatuses(GetInstanceID());
                    }
                }
            }
        }

        /// <summary>
        /// Gets the status at the given index.
        /// </summary>
        /// <returns>The status.</returns>
        /// <param name="index">Index.</param>
        public GameObject GetStatus(int index)
        {
            if (index < 0 || index >= _statuses.Length) {
                return null;
            }
            return _statuses[index];
        }

        private void Buffing()
        {
            if (_effect != null) {
                // The effect is spawned at the skill's position before any statuses are applied.
                PoolFactory.Spawn(_effect, transform.position, Quaternion.identity);
            }
            if (_selfBuff) {
                Caster.StatusEngine.AddStatuses(gameObject, GetInstanceID(), _statuses);
            } else {
				// Slots after totalFound can still hold colliders from an earlier cast, so they
				// are emptied before the statuses are applied.
				int totalFound = Physics2D.OverlapCircleNonAlloc(transform.position, _radius, _targets, _targetMask);
				for (int i = totalFound; i < _targets.Length; i++) {
					_targets[i] = null;
				}
                // With _targetNumber 3 and five colliders in range, the call stores and counts at
                // most three, so only those three are buffed.
                if (totalFound > 0) {
					foreach(Collider2D collider in _targets) {
						if (collider != null) {
							// With the tag filter on, colliders whose tag differs from _tag are
							// skipped. Colliders without a StatusEngine are skipped in either
							// case.
							if (_usingTagFilter)
							{
								if (collider.CompareTag(_tag)) {
									StatusEngine statusEngine = collider.GetComponent<StatusEngine>();
									if (statusEngine != null) {
										statusEngine.AddStatuses(gameObject, GetInstanceID(), _statuses);
									}
								}
							}
							else
							{
								StatusEngine statusEngine = collider.GetComponent<StatusEngine>();
								if (statusEngine != null) {
									statusEngine.AddStatuses(gameObject, GetInstanceID(), _statuses);
								}
							}
						}
					}
                }
            }
        }

        private void OnBuff(TrackEntry trackEntry, Spine.Event e)
        {
            // AnimationState raises every animation event, so the buff lands only on this skill's
            // event and only while its casting animation plays.
            if (_eventData != e.data || !Caster.AnimationEngine.IsPlaying(CastingAnimation)) {
                return;
            }

            Buffing();
        }

        /// <summary>
        /// Scales Duration on each status object in _statuses in place, and repeated calls
        /// compound: a duration of 10 with percentage 0.2 becomes 12, then 14.4.
        /// </summary>
        public void BuffDuration(float percentage)
        {
            foreach (var status in _statuses) {
                var baseStatus = status.GetComponent<BaseStatus>();
                baseStatus.Duration += baseStatus.Duration * percentage;
            }
        }
    }
}
