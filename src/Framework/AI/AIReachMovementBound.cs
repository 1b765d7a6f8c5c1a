/*
 * A brain decision that is true when the actor's movement engine reports that the actor has
 * reached its movement bound.
 */
using UnityEngine;
using TelraNor.AI;
using TelraNor.StateMachine;

namespace  Framework.AI
{
    [CreateAssetMenu(fileName = "AI_ReachMovementBound", menuName = "Actor/AI/ReachMovementBound")]
    public class AIReachMovementBound : BrainDecision
	{
		public override bool Decide(MachineInterface machine)
		{
			Framework.Character.Actor actor = machine as Framework.Character.Actor;

			return actor.MovementEngine.ReachBound;
		}
	}
}
