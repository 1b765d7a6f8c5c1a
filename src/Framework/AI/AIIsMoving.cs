/*
 * A brain decision that is true while the actor's movement engine reports the actor as moving.
 */
using UnityEngine;
using TelraNor.AI;
using TelraNor.StateMachine;

namespace  Framework.AI
{
    [CreateAssetMenu(fileName = "AI_IsMoving", menuName = "Actor/AI/IsMoving")]
	public class AIIsMoving : BrainDecision
	{
		public override bool Decide(MachineInterface machine)
		{
			Framework.Character.Actor actor = machine as Framework.Character.Actor;

			return actor.MovementEngine.IsMoving;
		}
	}
}
