/*
 * Final state of the healing bark: it loops the deactive animation on entry and adds no per-frame
 * logic or transition.
 */
using TelraNor.StateMachine;
using UnityEngine;

namespace Framework.Character
{
    public class HealingBarkDeactive : State<Actor>
    {
        [SerializeField] private string _deactiveAnimation;

        public override void Enter()
        {
            base.Enter();
            
            machine.AnimationEngine.ChangeAnimation(_deactiveAnimation, true);
        }
    }
}
