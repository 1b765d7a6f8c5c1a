/*
 * A brain decision that is true only when the skill engine reports no skill available and is not
 * busy, so a running skill keeps it false.
 */
using UnityEngine;
using TelraNor.AI;
using TelraNor.StateMachine;
 
namespace  Framework.AI
{
    [CreateAssetMenu(fileName = "AI_NoSkillAvailable", menuName = "Actor/AI/NoSkillAvailable")]
	public class AINoSkillAvailable : BrainDecision
	{
		public override bool Decide(MachineInterface machine)
		{
			Framework.Character.Actor actor = machine as Framework.Character.Actor;

			return actor.SkillEngine.NoSkillAvailable && !actor.SkillEngine.IsBusy;
		}
	}
}
