/*
 * Runs a melee combo of Spine animations, with hits, forward nudges and combo advances all
 * triggered by animation events. Start subscribes OnAttack, OnMove and OnCombo to the caster's
 * AnimationState. Begin resets the combo to its first animation, and Run plays the current one.
 * For players, a tap timer and the attack button decide whether the combo continues; for AI, a
 * combo step that hit nothing ends the chain. OnAttack fills the shared _hits buffer with a circle
 * cast, and HitNoTarget later reads that buffer.
 */
using DarkTonic.MasterAudio;
using TelraNor.EventSystem;
using TelraNor.Extensions;
using Framework.Damage;
using UnityEngine;
using Spine;

namespace Framework.Tasks
{
    public class MeleeTask : SkillTask
    {
        [SerializeField] private GameObject _hitEffect;
        [SerializeField] private GameObject _lastHitEffect;
        /// <summary>
        /// Played in order as combo steps; Begin reads index 0, so at least one entry is needed.
        /// </summary>
        [SerializeField] private string[] _animations;
        /// <summary>
        /// Sizes _hits in Awake, which caps how many actors one attack event can hit.
        /// </summary>
        [SerializeField] private int _targetNumber = 1;
        [SerializeField, Range(0, 10)] private float _hitRadius = 0.3f;
        [SerializeField, Range(0, 3)] private float _moveForwardDistance = 0.1f;
        [SerializeField, Range(0, 10)] private float _hitRange;
        /// <summary>
        /// For a player, letting this many seconds pass without holding attack makes the current
        /// step the last one.
        /// </summary>
        [SerializeField] private float _tapComboPeriod = 0.2f;
        [SerializeField] private string _eventName;
        [SerializeField] private DamageDealer _damageDealer;
        [SerializeField] private bool _syncTimeScale;

        private RaycastHit2D[] _hits;
        private EventData _attackEventData;
        private EventData _moveEventData;
        private EventData _comboEventData;
        private string _currentAnimation;
        private int _currentAnimationIndex;
        private float _tapComboTimer;

        /// <summary>
        /// True once the index is on the last animation; assigning true jumps there, and assigning
        /// false changes nothing. With one animation the combo is ended from the start.
        /// </summary>
        private bool EndCombo
        {
            get { return _currentAnimationIndex == _animations.Length - 1; }
            set
            {
                if (value)
                {
                    _currentAnimationIndex = _animations.Length - 1;
                }
            }
        }

        protected override void Awake()
        {
            base.Awake();

            _hits = new RaycastHit2D[_targetNumber];

            if (_damageDealer == null)
            {
                _damageDealer = GetComponent<DamageDealer>();
            }
        }

        private void Start()
        {
            // Three events are looked up: the configured attack event and the fixed "move" and
            // "chuyen" events; each handler is attached only if its event exists.
            _attackEventData = Caster.AnimationEngine.FindEvent(_eventName);
            _moveEventData = Caster.AnimationEngine.FindEvent("move");
            _comboEventData = Caster.AnimationEngine.FindEvent("chuyen");

            if (_attackEventData != null)
            {
                Caster.AnimationEngine.AnimationState.Event += OnAttack;
            }

            if (_moveEventData != null)
            {
                Caster.AnimationEngine.AnimationState.Event += OnMove;
            }

            if (_comboEventData != null)
            {
                Caster.AnimationEngine.AnimationState.Event += OnCombo;
            }
        }

        public override void Begin()
        {
            base.Begin();

            _currentAnimationIndex = 0;
            _tapComboTimer = 0;
            // Every use restarts the combo from the first animation and stops the caster's
            // movement.
            _currentAnimation = _animations[_currentAnimationIndex];
            Caster.MovementEngine.IsMoving = false;

            if (Caster.EnableAI && Caster.TargetFinder.CurrentTargetEnemy != null)
            {
                Caster.MovementEngine.LookAt(Caster.TargetFinder.CurrentTargetEnemy.CachedTransform.position);
            }
        }

        public override void End()
        {
            base.End();

            // On a normal end the caster drops into a looping run or idle animation, depending on
            // joystick use; Interrupt does not change the animation.
            if (Caster.PlayerInput != null && Caster.PlayerInput.IsUsingJoystick)
            {
                Caster.AnimationEngine.ChangeAnimation("run", true);
            }
            else
            {
                Caster.AnimationEngine.ChangeAnimation("idle", true);
            }

            if (_syncTimeScale)
            {
                Caster.AnimationEngine.TimeScale = 1;
            }
        }

        public override void Interrupt()
        {
            base.Interrupt();

            if (_syncTimeScale)
            {
                Caster.AnimationEngine.TimeScale = 1;
            }
        }

        public override void Run()
        {
            base.Run();

            // While enabled, each frame sets the animation speed from the "scale_atk" attribute;
            // End and Interrupt put it back to 1.
            if (_syncTimeScale)
            {
                Caster.AnimationEngine.TimeScale = Caster.Attribute.GetAttributeValue("scale_atk");
            }

            if (!Caster.EnableAI && Caster.PlayerInput != null)
            {
                Caster.MovementEngine.SyncGraphicDirection(Caster.PlayerInput.JoystickDirection);
            }

            if (_currentAnimation.IsNotEmpty() && Caster.AnimationEngine.EnsureSetAnimation(_currentAnimation, false))
            {
                if (!Caster.EnableAI)
                {
                    // Jumping to the last index does not change _currentAnimation, so the step now
                    // playing finishes and becomes the final one.
                    _tapComboTimer += Time.deltaTime;
                    if (_tapComboTimer >= _tapComboPeriod)
                    {
                        EndCombo = true;
                    }
                }

                // Holding the button resets the timer every frame, so the period is never reached;
                // it cannot undo an EndCombo already set.
                if (!Caster.EnableAI && Caster.PlayerInput != null && Caster.PlayerInput.IsHoldingAttackButton)
                {
                    EndCombo = false;
                    _tapComboTimer = 0;
                }

                // For a player, releasing the button ends the task when the current animation
                // completes, even in mid-combo.
                if (Caster.AnimationEngine.IsCurrentAnimationComplete)
                {
                    if (EndCombo)
                    {
                        IsCompleted = true;
                    }

                    if (!Caster.EnableAI && Caster.PlayerInput != null)
                    {
                        if (!Caster.PlayerInput.IsHoldingAttackButton)
                        {
                            IsCompleted = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reports whether the most recent OnAttack cast found nothing, relying on OnAttack
        /// resetting each slot to the default hit before casting.
        /// </summary>
        private bool HitNoTarget()
        {
            for (var i = 0; i < _hits.Length; i++)
            {
                if (_hits[i] != new RaycastHit2D())
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Called only while EndCombo is false, so the index stays within the array.
        /// </summary>
        private void NextComboAttack()
        {
            _tapComboTimer = 0;
            _currentAnimationIndex++;
            _currentAnimation = _animations[_currentAnimationIndex];
        }

        private void OnCombo(TrackEntry trackEntry, Spine.Event e)
        {
            if (!ReferenceEquals(_comboEventData, e.data) || !Caster.AnimationEngine.IsPlaying(_currentAnimation))
            {
                return;
            }

            // AI advances only if the latest attack hit something; a step that hit nothing makes
            // the current one the last.
            if (!EndCombo)
            {
                if (Caster.EnableAI)
                {
                    if (HitNoTarget())
                    {
                        EndCombo = true;
                    }
                    else
                    {
                        NextComboAttack();
                    }
                }
                else
                {
                    NextComboAttack();
                }
            }
        }

        private void OnMove(TrackEntry trackEntry, Spine.Event e)
        {
            if (!ReferenceEquals(_moveEventData, e.data) || !Caster.AnimationEngine.IsPlaying(_currentAnimation))
            {
                return;
            }

            // Nudges the caster _moveForwardDistance along its facing in 0.1 s, without the obstacle check.
            var pos = Caster.CachedTransform.position + Caster.MovementEngine.FacingDirection * _moveForwardDistance;
            Caster.MovementEngine.ForceMoveTweening(pos, 0.1f, null, checkingObstacle: false);
        }

        private void OnAttack(TrackEntry trackEntry, Spine.Event e)
        {
            if (!ReferenceEquals(_attackEventData, e.data) || !Caster.AnimationEngine.IsPlaying(_currentAnimation))
            {
                return;
            }

            // The audio event name carries the combo index, so the first step fires "HeroAttack0".
            MasterAudio.FireCustomEvent("HeroAttack" + _currentAnimationIndex, transform);

            var position = Caster.CachedTransform.position;
            position.y += Caster.Height / 2;
            // The cast starts one radius ahead of the caster at half its height and sweeps
            // _hitRange minus _hitRadius: a range of 1 and radius of 0.3 start the center 0.3
            // ahead and end it 1.0 ahead.
            position.x = Caster.transform.position.x + _hitRadius * Caster.MovementEngine.DirectionSign;
            var distance = _hitRange - _hitRadius;

            for (var i = 0; i < _hits.Length; i++)
            {
                // The cast writes only its q hits, so slots are reset first; the loop below and
                // HitNoTarget treat a default hit as an empty slot.
                _hits[i] = new RaycastHit2D();
            }

            var q = Physics2D.CircleCastNonAlloc(position, _hitRadius, Caster.MovementEngine.FacingDirection, _hits, distance, Caster.EnemyLayerMask);

            Messenger.Broadcast("tryattack", Caster, Skill != null ? Skill.Id : -999);
            if (q > 0)
            {
                foreach (var hit in _hits)
                {
                    if (hit != new RaycastHit2D())
                    {
                        var actor = hit.collider.GetComponent<Character.Actor>();
                        if (actor != null && _damageDealer != null)
                        {
                            bool isLastAttackSoFar;
                            // Skill is guarded for null here, as in the broadcasts
                            // around it.
                            var result = _damageDealer.DealDamage(Caster, actor, Skill != null ? Skill.Id : -999, out isLastAttackSoFar);
                            if (result)
                            {
                                // Unlike the "tryattack" broadcast, "hit" goes out only when
                                // DealDamage reports success.
                                Messenger.Broadcast("hit", Caster, actor.gameObject.GetInstanceID(), Skill != null ? Skill.Id : -999);

                                var hitPos = (Vector3) hit.point;
                                if (isLastAttackSoFar)
                                {
                                    if (_lastHitEffect != null)
                                    {
                                        var hiteffect = PoolFactory.Spawn(_lastHitEffect, hitPos, Quaternion.identity);
                                        // The effect faces +x or -x, depending on which side of
                                        // the cast origin the hit point lies.
                                        hiteffect.transform.right = hitPos.x >= position.x ? Vector3.right : -Vector3.right;
                                    }
                                }
                                else
                                {
                                    if (_hitEffect != null)
                                    {
                                        var hiteffect = PoolFactory.Spawn(_hitEffect, hitPos, Quaternion.identity);
                                        hiteffect.transform.right = hitPos.x >= position.x ? Vector3.right : -Vector3.right;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
