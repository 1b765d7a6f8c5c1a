/*
 * A brain decision that mirrors the skill engine's busy flag, so it is true exactly while the
 * engine reports itself busy.
 */
using UnityEngine;
using TelraNor.AI;
using TelraNor.StateMachine;
 
namespace  Framework.AI
{
    [CreateAssetMenu(fileName = "AI_HasExecutingSkill", menuName = "Actor/AI/HasExecutingSkill")]
	public class AIHasExecutingSkill : BrainDecision
	{
		public override bool Decide(MachineInterface machine)
		{
			Framework.Character.Actor actor = machine as Framework.Character.Actor;

			return actor.SkillEngine.IsBusy;
		}
	}
}
