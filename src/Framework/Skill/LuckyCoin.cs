/*
 * Flips a coin during the casting animation and, based on two chance rolls, damages enemies or
 * allies. `Start` looks up the named Spine event and subscribes `OnResult` to the skeleton's
 * animation events. Casting stops and blocks movement, execution ends when the casting animation
 * completes, and exit restores movement and the idle animation. On success the coin damages up to
 * `_targetNumber` enemies in sight; on failure it damages every ally in sight. Either way the
 * matching sprite is shown and then hidden after a delay.
 */
using TelraNor.Util;
using Framework.Damage;
using UnityEngine;
using Spine;
using Framework.Character;
using TelraNor.EventSystem;

namespace Framework.Skill
{
    public class LuckyCoin : BaseSkill
    {
        [SerializeField] private string _eventName;
        [SerializeField] private SpriteRenderer _renderer;
        [SerializeField] private DamageDealer _damageDealer;
        [SerializeField] private Sprite _successCoin;
        [SerializeField] private Sprite _failedCoin;
        [SerializeField, Range(0f, 5f)] private float _showingCoinDuration;
        /// <summary>
        /// This field has no inspector range; only the property setter clamps it.
        /// </summary>
        [SerializeField] private float _forceSuccessChance;
        [SerializeField, Range(0f, 1f)] private float _successChance;
        [SerializeField, Range(1, 20)] private int _targetNumber;

        private EventData _resultEventData;

        public float ForceSuccessChance
        {
            get { return _forceSuccessChance; }
            // For example, a value of 1.4 is stored as 1.
            set { _forceSuccessChance = Mathf.Clamp01(value); }
        }

        protected override void Awake()
        {
            base.Awake();
            // Set once on the shared damage source, so neither branch of `OnResult` can be evaded.
            _damageDealer.DamageSource.CannotEvade = true;
        }

        protected override void Start()
        {
            base.Start();
            // If the event is not found, nothing subscribes and the cast plays without ever
            // resolving.
            _resultEventData = Caster.AnimationEngine.FindEvent(_eventName);

            if (_resultEventData != null)
            {
                Caster.AnimationEngine.AnimationState.Event += OnResult;
            }
        }

        protected override void OnCasting()
        {
            base.OnCasting();
            Caster.MovementEngine.IsMoving = false;
            Caster.MovementEngine.BlockMovement = true;
        }

        protected override void OnExit()
        {
            base.OnExit();
            Caster.MovementEngine.BlockMovement = false;
            Caster.AnimationEngine.ChangeAnimation("idle", true);
        }

        protected override void OnExecuting()
        {
            base.OnExecuting();

            // `IsCurrentAnimationComplete` is checked only when `EnsureSetAnimation` returns true,
            // and both must hold before execution ends.
            if (Caster.AnimationEngine.EnsureSetAnimation(CastingAnimation, false) &&
                Caster.AnimationEngine.IsCurrentAnimationComplete)
            {
                IsExecuting = false;
            }
        }

        private void OnResult(TrackEntry trackEntry, Spine.Event e)
        {
            // The handler receives every event from the skeleton, so it filters on the looked-up
            // event data.
            if (_resultEventData != e.data)
                return;

            // Events fired while a different animation is playing are ignored.
            if (!Caster.AnimationEngine.IsPlaying(CastingAnimation))
                return;

            // Both rolls are always made. The combined success chance is 1-(1-f)(1-s), so 0.2 and
            // 0.5 give 0.6.
            bool isForceSuccess = MathUtils.RandomBoolean(_forceSuccessChance);
            bool isSuccess = MathUtils.RandomBoolean(_successChance);

            if (isForceSuccess || isSuccess)
            {
                _renderer.sprite = _successCoin;
                _renderer.enabled = true;
                LeanTween.delayedCall(_showingCoinDuration, TurnOffCoin);
                // The counter is incremented before the limit check. With a limit of 3, indices
                // 0–2 are processed and the fourth pass breaks; null entries still use up a slot.
                int numberOfTarget = 0;
                for (int i = 0; i < Caster.TargetFinder.InSightEnemy.Count; i++)
                {
                    numberOfTarget++;
                    if (numberOfTarget > _targetNumber)
                        break;
                    Actor target = Caster.TargetFinder.InSightEnemy[i];
                    if (target != null)
                    {
                        _damageDealer.DealDamage(Caster, target, Id);
                    }
                }
            }
            else
            {
                _renderer.sprite = _failedCoin;
                _renderer.enabled = true;
                LeanTween.delayedCall(_showingCoinDuration, TurnOffCoin);

                float selfDamage = _damageDealer.DamageSource.Value / Caster.TargetFinder.InSightAllies.Count;
                // On failure, the full damage source is dealt to each non-null ally in sight.
                foreach (var target in Caster.TargetFinder.InSightAllies)
                {
                    if (target != null)
                    {
                        _damageDealer.DealDamage(Caster, target, Id);
                    }
                }
            }
        }

        /// <summary>
        /// Called by the `LeanTween` delayed call scheduled in both branches of `OnResult`.
        /// </summary>
        private void TurnOffCoin()
        {
            _renderer.enabled = false;
        }
    }
}
