/*
 * A brain decision that is true once the random movement state reports that its movement duration
 * has ended, read directly from that state.
 */
using UnityEngine;
using TelraNor.AI;
using TelraNor.StateMachine;
using Framework.Character;
 
namespace  Framework.AI
{
    [CreateAssetMenu(fileName = "AI_RandomMovementDurationEnd", menuName = "Actor/AI/RandomMovementDurationEnd")]
	public class AIRandomMovementDurationEnd : BrainDecision
	{
		public override bool Decide(MachineInterface machine)
		{
			Framework.Character.Actor actor = machine as Framework.Character.Actor;

			return actor.GetState<ActorRandomMovement>().IsMovingDurationEnd;
		}
	}
}
