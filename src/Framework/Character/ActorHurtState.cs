/*
 * Plays a hit reaction. A "hurt" broadcast for this object's instance id stores the hit position,
 * so it must come before Enter. Enter locks skills, starts a white flicker tween, picks hit1 or
 * hit2 by the side of the hit, knocks the actor 0.2 units away for the animation's duration, fires
 * "HeroHurt" and interrupts skills. Execute keeps movement blocked until the animation completes,
 * then returns to the default state. Exit unblocks movement unless a status tagged BLOCK_MOVEMENT
 * remains, unlocks skills, cancels the tween and clears the tint.
 */
using DarkTonic.MasterAudio;
using Framework.Status;
using TelraNor.EventSystem;
using TelraNor.StateMachine;
using UnityEngine;

namespace Framework.Character
{
    public class ActorHurtState : State<Actor>
    {
        private const float FlickerDuration = 0.08f;

        private const int FlickerAmount = 2;

        private const float KNOCKBACK_DIST = 0.2f;

        private string _animation;

        /// <summary>
        /// Starts at zero and keeps the last matching hit, so an Enter without a fresh "hurt"
        /// reuses the old position.
        /// </summary>
        private Vector3 _hitPosition;

        /// <summary>
        /// Holds the last tween started in Enter. That is the knockback tween when a movement
        /// engine exists, otherwise the flicker tween. Exit cancels only this one.
        /// </summary>
        private int _tweenId;

        protected override void Awake()
        {
            base.Awake();
            Messenger.AddListener<int, Vector3>("hurt", OnHurt);
        }

        private void OnDestroy()
        {
            Messenger.RemoveListener<int, Vector3>("hurt", OnHurt);
        }

        private void OnHurt(int id, Vector3 hitPosition)
        {
            if (id != gameObject.GetInstanceID())
            {
                return;
            }
            _hitPosition = hitPosition;
        }

        private static readonly string[] _hitAnimationNames = {"hit1", "hit2"};

        public override void Enter()
        {
            base.Enter();
            machine.SkillEngine.IsLocked = true;
            machine.AnimationEngine.SetTintColorAlpha(1);
            // Fades white from 0 to 1 over 0.08 s with setRepeat(2), and the fade is reset to 0 on
            // completion.
            _tweenId = LeanTween.value(gameObject, 0, 1, FlickerDuration)
                .setOnUpdate(value => { machine.AnimationEngine.SetWhiteFadingAmount(value); })
                .setOnComplete(() =>
                {
                    if (machine != null)
                    {
                        machine.AnimationEngine.SetWhiteFadingAmount(0);
                    }
                })
                .setRepeat(FlickerAmount).id;

            var hitPos = machine.CachedTransform.position;
            // When facing right, a hit at or right of the actor is in front: it plays hit1 and
            // pushes left. For example, own x=5 and hit x=6 give hit1 and a target x of 4.8.
            if (machine.MovementEngine.FacingDirection == Vector3.right)
            {
                var isHitFront = _hitPosition.x >= machine.CachedTransform.position.x;
                _animation = isHitFront ? _hitAnimationNames[0] : _hitAnimationNames[1];
                hitPos += (isHitFront ? -Vector3.right : Vector3.right) * KNOCKBACK_DIST;
            }
            else
            {
                // When facing any other way, a hit at or left of the actor counts as front: it
                // plays hit2 and pushes right.
                var isHitFront = _hitPosition.x <= machine.CachedTransform.position.x;
                _animation = isHitFront ? _hitAnimationNames[1] : _hitAnimationNames[0];
                hitPos += (isHitFront ? Vector3.right : -Vector3.right) * KNOCKBACK_DIST;
            }

            if (machine.MovementEngine != null)
            {
                // The knockback lasts as long as the chosen hit animation.
                float duration = machine.AnimationEngine.GetAnimationDuration(_animation);
                _tweenId = machine.MovementEngine.ForceMoveTweening(hitPos, duration , null, true, false ,LeanTweenType.easeOutQuart);
            }

            MasterAudio.FireCustomEvent("HeroHurt", transform);

            if (machine.SkillEngine != null)
            {
                machine.SkillEngine.InterrupAllSkills();
            }
        }

        public override void Exit()
        {
            base.Exit();
            if (!machine.StatusEngine.HasStatusWithTag(StatusTag.BLOCK_MOVEMENT))
            {
                machine.MovementEngine.BlockMovement = false;
            }
            machine.SkillEngine.IsLocked = false;
            machine.IsHurt = false;
            LeanTween.cancel(_tweenId);
            machine.AnimationEngine.SetWhiteFadingAmount(0);
            machine.AnimationEngine.SetTintColorAlpha(0);
        }

        public override void Execute()
        {
            base.Execute();
            // Movement is re-blocked every tick so that nothing frees it during the reaction.
            machine.MovementEngine.IsMoving = false;
            machine.MovementEngine.BlockMovement = true;
            if (machine.AnimationEngine.EnsureSetAnimation(_animation,false) && machine.AnimationEngine.IsCurrentAnimationComplete)
            {
                machine.IsHurt = false;
                machine.BackToDefaultState();
            }
        }
    }
}
