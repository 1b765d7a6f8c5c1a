/*
 * A brain decision that is true when the actor's target finder currently holds a chosen enemy
 * target, and false when the actor has no target finder.
 */
using UnityEngine;
using TelraNor.AI;
using TelraNor.StateMachine;
 
namespace  Framework.AI
{
    [CreateAssetMenu(fileName = "AI_HasCurrentTarget", menuName = "Actor/AI/HasCurrentTarget")]
    	public class AIHasCurrentTarget : BrainDecision
    	{
    		public override bool Decide(MachineInterface machine)
    		{
    			Framework.Character.Actor actor = machine as Framework.Character.Actor;

    			if (actor.TargetFinder == null)
    			{
    				return false;
    			}
    			
    			return actor.TargetFinder.CurrentTargetEnemy != null;
    		}
    	}
}
