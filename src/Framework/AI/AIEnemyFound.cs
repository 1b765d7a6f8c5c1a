/*
 * A brain decision that is true when the actor's target finder sees at least one enemy; actors
 * without a target finder always answer false.
 */
using UnityEngine;
using TelraNor.AI;
using TelraNor.StateMachine;
 
namespace  Framework.AI
{
    [CreateAssetMenu(fileName = "AI_EnemyFound", menuName = "Actor/AI/EnemyFound")]
	public class AIEnemyFound : BrainDecision
	{
		public override bool Decide(MachineInterface machine)
		{
			Framework.Character.Actor actor = machine as Framework.Character.Actor;

			if (actor.TargetFinder != null)
			{
				return actor.TargetFinder.HasEnemyInSight;
			}

			return false;
		}
	}
}
