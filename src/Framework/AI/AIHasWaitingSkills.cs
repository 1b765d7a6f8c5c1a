/*
 * A brain decision that is true when the skill engine reports skills waiting to run; actors
 * without a skill engine always answer false.
 */
using UnityEngine;
using TelraNor.AI;
using TelraNor.StateMachine;
 
namespace  Framework.AI
{
    [CreateAssetMenu(fileName = "AI_HasWaitingSkill", menuName = "Actor/AI/HasWaitingSkill")]
	public class AIHasWaitingSkills : BrainDecision
	{
		public override bool Decide(MachineInterface machine)
		{
			Framework.Character.Actor actor = machine as Framework.Character.Actor;

			if (actor.SkillEngine == null)
			{
			    return false;
			}
			
			return actor.SkillEngine.HasWaitingSkills;
		}
	}
}
