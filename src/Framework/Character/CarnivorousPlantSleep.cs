/*
 * Dormant starting state for the plant. On entry it loops the sleep animation with idle leaf
 * animations. When a target enemy appears, it switches the body and leaves to their awake
 * animations. It moves to CarnivorousPlantIdle once the awake animation is current and complete.
 */
using TelraNor.StateMachine;
using Framework.Skill;
using UnityEngine;
using Spine.Unity;
using TelraNor.Extensions;

namespace Framework.Character
{
    public class CarnivorousPlantSleep : State<Actor>
    {
        [SerializeField, SpineAnimation(dataField = "_frontLeaf")] private string _sleepAnimation;
        [SerializeField, SpineAnimation(dataField = "_frontLeaf")] private string _idleFrontLeafAnimation;
        [SerializeField, SpineAnimation(dataField = "_frontLeaf")] private string _idleBackLeafAnimation;
        
        [SerializeField, SpineAnimation(dataField = "_frontLeaf")] private string _awakeAnimation;
        [SerializeField, SpineAnimation(dataField = "_frontLeaf")] private string _awakeFrontLeafAnimation;
        [SerializeField, SpineAnimation(dataField = "_frontLeaf")] private string _awakeBackLeafAnimation;

        [SerializeField] private SkeletonAnimation _frontLeaf;
        [SerializeField] private SkeletonAnimation _backLeaf;

        /// <summary>
        /// Latched true once any target is seen, so the wake-up finishes even if the target leaves
        /// sight.
        /// </summary>
        private bool _trigger;

        public override void Enter()
        {
            base.Enter();

            // Cleared on entry so a new sleep period starts unwoken.
            _trigger = false;
            _frontLeaf.ChangeAnimation(_idleFrontLeafAnimation, true);
            _backLeaf.ChangeAnimation(_idleBackLeafAnimation, true);
            machine.AnimationEngine.ChangeAnimation(_sleepAnimation, true);
        }

        public override void Execute()
        {
            base.Execute();

            if (machine.TargetFinder.CurrentTargetEnemy != null)
            {
                _trigger = true;
            }

            if (_trigger)
            {
                _frontLeaf.ChangeAnimation(_awakeFrontLeafAnimation, true);
                _backLeaf.ChangeAnimation(_awakeBackLeafAnimation, true);

                // The transition waits for both checks to hold, so Idle starts only after the
                // awake animation has been set and reported complete.
                if (machine.AnimationEngine.EnsureSetAnimation(_awakeAnimation, true) && machine.AnimationEngine.IsCurrentAnimationComplete)
                {
                    machine.ChangeState<CarnivorousPlantIdle>();
                }
            }
        }
    }
}
