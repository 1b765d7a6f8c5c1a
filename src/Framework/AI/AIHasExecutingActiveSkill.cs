/*
 * A brain decision that is true while the skill engine holds a current skill.
 */
using UnityEngine;
using TelraNor.AI;
using TelraNor.StateMachine;
 
namespace  Framework.AI
{
    [CreateAssetMenu(fileName = "AI_HasExecutingActiveSkill", menuName = "Actor/AI/HasExecutingActiveSkill")]
	public class AIHasExecutingActiveSkill : BrainDecision
	{
		public override bool Decide(MachineInterface machine)
		{
			Framework.Character.Actor actor = machine as Framework.Character.Actor;

			if (actor.SkillEngine == null
			 || actor.SkillEngine.CurrentSkill == null)
			{
			    return false;
			}

			// A current skill whose Id is -1 counts as not executing, so this returns false for
			// it.
			return (actor.SkillEngine.CurrentSkill.Id != -1);
		}
	}
}
