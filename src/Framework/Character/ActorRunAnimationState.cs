/*
 * Plays one non-looping animation and, once EnsureSetAnimation reports it set and the current
 * animation is complete, changes to the state type chosen in the inspector. If no next state is
 * chosen, this state stays active after the animation ends.
 */
using UnityEngine;
using TypeReferences;
using TelraNor.StateMachine;

namespace Framework.Character
{
    public class ActorRunAnimationState : State<Actor>
    {
        [SerializeField]
        private string _animation;

        /// <summary>
        /// ClassExtends limits the inspector choice to subclasses of State&lt;Actor&gt;, the type
        /// ChangeState receives below.
        /// </summary>
        [SerializeField, ClassExtends(typeof(State<Actor>))]
        private ClassTypeReference _nextState;

        public ActorRunAnimationState() : base()
        {
        }

        public override void Execute()
        {
            base.Execute();
            if (machine.AnimationEngine.EnsureSetAnimation(_animation, false) &&
                machine.AnimationEngine.IsCurrentAnimationComplete)
            {
                if (_nextState != null)
                {
                    machine.ChangeState(_nextState);
                }
            }
        }
    }
}
