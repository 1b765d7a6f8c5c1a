/*
 * Idle state that decides when the plant attacks. Every frame it loops idle animations on both
 * leaves. Before the first attack it waits for the idle animation and a target. After each attack
 * it plays the tired animation for _atkCooldown seconds before it may attack again.
 */
using TelraNor.StateMachine;
using Framework.Skill;
using UnityEngine;
using Spine.Unity;
using TelraNor.Extensions;

namespace Framework.Character
{
    public class CarnivorousPlantIdle : State<Actor>
    {
        [SerializeField, SpineAnimation(dataField = "_frontLeaf")] private string _idleAnimation;
        [SerializeField, SpineAnimation(dataField = "_frontLeaf")] private string _tiredAnimation;
        [SerializeField, SpineAnimation(dataField = "_frontLeaf")] private string _idleFrontLeafAnimation;
        [SerializeField, SpineAnimation(dataField = "_frontLeaf")] private string _idleBackLeafAnimation;
        [SerializeField] private SkeletonAnimation _frontLeaf;
        [SerializeField] private SkeletonAnimation _backLeaf;
        [SerializeField, Range(0, 10)] private float _atkCooldown = 6;
        
        private bool _cooldown;
        /// <summary>
        /// -1 marks "never attacked", so the first attack skips the cooldown.
        /// </summary>
        private float _timer = -1;
        
        public override void Execute()
        {
            base.Execute();

            _frontLeaf.ChangeAnimation(_idleFrontLeafAnimation, true);
            _backLeaf.ChangeAnimation(_idleBackLeafAnimation, true);
            
            if (_timer == -1)
            {
                if (machine.AnimationEngine.EnsureSetAnimation(_idleAnimation, true) && machine.TargetFinder.CurrentTargetEnemy != null)
                {
                    _timer = 0;
                    // The cooldown flag is set before leaving so the tired phase runs when the
                    // plant returns from the attack.
                    _cooldown = true;
                    machine.ChangeState<CarnivorousPlantAttack>();
                }
            }
            else
            {
                // Once the cooldown has ended, any target triggers an attack at once.
                if (!_cooldown && machine.TargetFinder.CurrentTargetEnemy != null)
                {
                    _cooldown = true;
                    machine.ChangeState<CarnivorousPlantAttack>();

                    return;
                }

                if (_cooldown)
                {
                    machine.AnimationEngine.ChangeAnimation(_tiredAnimation, true);

                    _timer += Time.deltaTime;
                    // The timer advances only while this state executes. With _atkCooldown 6, the
                    // plant stays tired for about 6 s of idle time after returning, then attacks
                    // if a target exists.
                    if (_timer >= _atkCooldown)
                    {
                        _timer = 0;
                        _cooldown = false;
                    }
                }
            }
        }
    }
}
