/*
 * A brain decision that is true while the actor's keep-distance state is cooling down; actors
 * lacking that state answer false.
 */
using UnityEngine;
using TelraNor.AI;
using TelraNor.StateMachine;
using Framework.Character;
 
namespace  Framework.AI
{
    [CreateAssetMenu(fileName = "AI_KeepDistanceCooldown", menuName = "Actor/AI/KeepDistanceCooldown")]
	public class AIKeepDistanceCooldown : BrainDecision
	{
		public override bool Decide(MachineInterface machine)
		{
			Framework.Character.Actor actor = machine as Framework.Character.Actor;	
			
			if (actor.HasState<ActorKeepDistanceState>())
			{
			    return actor.GetState<ActorKeepDistanceState>().IsCooldowning;
			}
			return false;
		}
	}
}
