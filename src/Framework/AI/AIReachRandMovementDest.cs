/*
 * A brain decision that is true once the random movement state reports its chosen destination
 * reached, read from its ReachTaget flag.
 */
using UnityEngine;
using TelraNor.AI;
using TelraNor.StateMachine;
using Framework.Character;

namespace  Framework.AI
{
    [CreateAssetMenu(fileName = "AI_ReachRandMovementDest", menuName = "Actor/AI/ReachRandMovementDest")]
	public class AIReachRandMovementDest : BrainDecision
	{
		public override bool Decide(MachineInterface machine)
		{
			Framework.Character.Actor actor = machine as Framework.Character.Actor;

			return actor.GetState<ActorRandomMovement>().ReachTaget;
		}
	}
}
