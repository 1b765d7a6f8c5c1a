/*
 * A brain decision that reports true once the actor's current animation has finished, read
 * straight from the animation engine's completion flag.
 */
using UnityEngine;
using TelraNor.AI;
using TelraNor.StateMachine;
 
namespace  Framework.AI
{
    [CreateAssetMenu(fileName = "AI_CompleteAnimation", menuName = "Actor/AI/CompleteAnimation")]
	public class AICompleteAnimation : BrainDecision
	{
		public override bool Decide(MachineInterface machine)
		{
			Framework.Character.Actor actor = machine as Framework.Character.Actor;

			return actor.AnimationEngine.IsCurrentAnimationComplete;
		}
	}
}
