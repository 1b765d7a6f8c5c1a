/*
 * A brain decision that is true while the actor's status engine holds any status carrying the CC
 * tag; without a status engine it answers false.
 */
using UnityEngine;
using TelraNor.AI;
using TelraNor.StateMachine;
using Framework.Status;

namespace  Framework.AI
{
    [CreateAssetMenu(fileName = "AI_IsBeingCC", menuName = "Actor/AI/IsBeingCC")]
	public class AIIsBeingCC : BrainDecision
	{
		public override bool Decide(MachineInterface machine)
		{
			Framework.Character.Actor actor = machine as Framework.Character.Actor;
			
			if (actor.StatusEngine == null)
			{
			    return false;
			}
			
			return actor.StatusEngine.HasStatusWithTag(StatusTag.CC);
		}
	}
}
