/*
 * Attack state for a plant that swallows its target. Each frame it faces the captured actor and
 * plays the open-mouth animation. When that finishes, it hides the actor and plays the attack
 * animation on the body and both leaves. It then hands the actor to CarnivorousPlantHold. While
 * the mouth is open, a per-skeleton-update callback pins a bone to the captured actor's position.
 * If there is no captured actor, the plant goes back to CarnivorousPlantIdle.
 */
using TelraNor.StateMachine;
using Framework.Skill;
using UnityEngine;
using Spine.Unity;
using Spine;
using TelraNor.Extensions;

namespace Framework.Character
{
    public class CarnivorousPlantAttack : State<Actor>
    {
        [SerializeField, SpineBone] private string _targetBoneName;
        
        [SerializeField, SpineAnimation(dataField = "_frontLeaf")] private string _openMouthAnimation;
        [SerializeField, SpineAnimation(dataField = "_frontLeaf")] private string _attackAnimation;

        [SerializeField, SpineAnimation(dataField = "_frontLeaf")] private string _atkFrontAnimation;
        [SerializeField, SpineAnimation(dataField = "_frontLeaf")] private string _atkBackAnimation;

        [SerializeField] private SkeletonAnimation _frontLeaf;
        [SerializeField] private SkeletonAnimation _backLeaf;
        [SerializeField] private Vector3 _offsetBonePosition;

        /// <summary>
        /// Phase flag: false while opening the mouth, true once the actor is swallowed and the
        /// attack animation runs.
        /// </summary>
        private bool _openMouth = false;
        private Bone _targetBone;
        /// <summary>
        /// Localscale that mirrors the graphic on x so the plant faces left.
        /// </summary>
        private Vector3 _flipVec = new Vector3(-1, 1, 1);
        
        public Actor CapturedActor { get; set; }
        
        public override void Initialize()
        {
            base.Initialize();

            // The bone is looked up by name once and reused by UpdateTargetPosition.
            _targetBone = machine.AnimationEngine.FindBone(_targetBoneName);

            // Registers UpdateTargetPosition with the animation engine's local update.
            machine.AnimationEngine.UpdateLocal(UpdateTargetPosition);
        }

        private void UpdateTargetPosition(ISkeletonAnimation animated)
        {
            if (_openMouth && CapturedActor != null)
            {
                // The world point is converted into GraphicTransform's local space because the
                // bone is positioned in that space. With the flipped scale (-1,1,1), a point 2
                // units to the right of the graphic becomes local x = -2.
                var v = machine.GraphicTransform.InverseTransformPoint(CapturedActor.CachedTransform.position + _offsetBonePosition);
                _targetBone.SetPosition(v);
            }
        }

        public override void Enter()
        {
            base.Enter();

            _openMouth = false;
            // The captured actor is fixed at entry from the current target and does not follow
            // later target changes.
            CapturedActor = machine.TargetFinder.CurrentTargetEnemy;
        }

        public override void Exit()
        {
            base.Exit();
        }

        public override void Execute()
        {
            base.Execute();

            if (CapturedActor != null)
            {
                // The plant flips when the target is to its left and faces right otherwise.
                if (CapturedActor.CachedTransform.position.x < machine.CachedTransform.position.x)
                {
                    machine.GraphicTransform.localScale = _flipVec;
                }
                else
                {
                    machine.GraphicTransform.localScale = Vector3.one;
                }
                
                if (!_openMouth)
                {
                    // Both calls must report true, so the phase advances only once the open-mouth
                    // animation is the current one and has completed.
                    if (machine.AnimationEngine.EnsureSetAnimation(_openMouthAnimation, false) && machine.AnimationEngine.IsCurrentAnimationComplete)
                    {
                        _openMouth = true;
                        // The swallowed actor is deactivated and its graphic hidden until the hold
                        // state spits it out.
                        CapturedActor.SetActive(false);
                        CapturedActor.SetActiveGraphic(false);
                    }
                }
                else
                {
                    _frontLeaf.ChangeAnimation(_atkFrontAnimation, false);
                    _backLeaf.ChangeAnimation(_atkBackAnimation, false);
                    
                    if (machine.AnimationEngine.EnsureSetAnimation(_attackAnimation, false) && machine.AnimationEngine.IsCurrentAnimationComplete)
                    {
                        _openMouth = false;
                        
                        // HoldActor is set before the state change so the hold state already has
                        // the actor when it runs.
                        machine.GetState<CarnivorousPlantHold>().HoldActor = CapturedActor;
                        machine.ChangeState<CarnivorousPlantHold>();
                    }
                }
            }
            else
            {
                if (_openMouth && CapturedActor != null)
                {
                    CapturedActor.SetActiveGraphic(true);
                    CapturedActor.SetActive(true);
                }

                // With no captured actor, the attack is abandoned.
                machine.ChangeState<CarnivorousPlantIdle>();
            }
        }
    }
}
