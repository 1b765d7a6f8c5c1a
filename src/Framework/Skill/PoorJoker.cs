/*
 * Draws a card during the casting animation and applies a buff or a debuff to allies in sight. The
 * flow matches the other casting skills: `Start` subscribes to the named Spine event, casting
 * blocks movement, and execution ends when the animation completes. On the event, two chance rolls
 * decide the outcome. Success gives the buff status to every ally in sight except the caster;
 * failure gives the debuff status to every ally in sight, the caster included. The card sprite is
 * then shown for `_showingCardDuration`.
 */
using TelraNor.Util;
using Framework.Character;
using UnityEngine;
using Spine;
using Framework.Attributes;
using Framework.Status;

namespace Framework.Skill
{
    public class PoorJoker : BaseSkill
    {
        [SerializeField] private string _eventName;
        [SerializeField] private SpriteRenderer _renderer;
        [SerializeField] private Sprite _successCard;
        [SerializeField] private Sprite _failedCard;
        [SerializeField, Range(0f, 5f)] private float _showingCardDuration;
        [SerializeField, Range(0f, 1f)] private float _forceSuccessChance;
        [SerializeField, Range(0f, 1f)] private float _successChance;
        [SerializeField] private GameObject _buffStatus;
        [SerializeField] private GameObject _debuffStatus;

        private EventData _resultEventData;

        public float ForceSuccessChance
        {
            get { return _forceSuccessChance; }
            set { _forceSuccessChance = Mathf.Clamp01(value); }
        }

        protected override void Start()
        {
            base.Start();
            // If the event name is not found, `OnResult` is never subscribed.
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

            if (Caster.AnimationEngine.EnsureSetAnimation(CastingAnimation, false) &&
                Caster.AnimationEngine.IsCurrentAnimationComplete)
            {
                IsExecuting = false;
            }
        }

        private void OnResult(TrackEntry trackEntry, Spine.Event e)
        {
            // The handler only acts on the configured event, and `OnResult` also requires the
            // casting animation to be playing.
            if (_resultEventData != e.data)
                return;

            if (!Caster.AnimationEngine.IsPlaying(CastingAnimation))
                return;

            // Either roll succeeding counts as success, so a force chance of 1 always gives the
            // buff.
            bool isForceSuccess = MathUtils.RandomBoolean(_forceSuccessChance);
            bool isSuccess = MathUtils.RandomBoolean(_successChance);

            if (isForceSuccess || isSuccess)
            {
                _renderer.sprite = _successCard;
                foreach (var target in Caster.TargetFinder.InSightAllies)
                {
                    // The caster is skipped on success, and targets without a status engine are
                    // skipped in both branches.
                    if (target != null && target != Caster && target.StatusEngine != null)
                    {
                        // This skill's GameObject and its instance ID are passed as the source of
                        // the status.
                        target.StatusEngine.AddStatus(gameObject, gameObject.GetInstanceID(), _buffStatus, false);
                    }
                }
            }
            else
            {
                _renderer.sprite = _failedCard;
                foreach (var target in Caster.TargetFinder.InSightAllies)
                {
                    // Unlike the success branch, the debuff also reaches the caster.
                    if (target != null && target.StatusEngine != null)
                    {
                        target.StatusEngine.AddStatus(gameObject, gameObject.GetInstanceID(), _debuffStatus, false);
                    }
                }
            }
            
            // The renderer is enabled once, after either sprite is chosen, and a delayed call
            // hides it.
            _renderer.enabled = true;
            LeanTween.delayedCall(_showingCardDuration, TurnOffCoin);
        }

        private void TurnOffCoin()
        {
            _renderer.enabled = false;
        }
    }
}
