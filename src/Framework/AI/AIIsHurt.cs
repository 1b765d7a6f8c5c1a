/*
 * A brain decision that answers whether the actor is hurt and writes the answer back to
 * actor.IsHurt. Death, a blocking skill, or a Stun or Shackle status clear the flag. Being in
 * ActorHurtState sets it. Otherwise the stored flag is returned unchanged.
 */
using UnityEngine;
using TelraNor.AI;
using TelraNor.StateMachine;
using Framework.Character;
using Framework.Skill;
using Framework.Status;

namespace  Framework.AI
{
    [CreateAssetMenu(fileName = "AI_IsHurt", menuName = "Actor/AI/IsHurt")]
	public class AIIsHurt : BrainDecision
	{
		public override bool Decide(MachineInterface machine)
		{
			Framework.Character.Actor actor = machine as Framework.Character.Actor;
			
			if (actor.Die)
			{
			    actor.IsHurt = false;
			    return false;
			}

			BaseSkill skill = actor.SkillEngine.CurrentSkill;
			if (skill != null
			 && skill.Id != -1)
			{
				// A multi-task skill still allows a hurt reaction while its current task is
				// RunningToTargetTask or it has no current task; any other active skill blocks it.
				if (skill.GetType() == typeof(MultiTaskSkill))
				{
					MultiTaskSkill multiSkill = skill as MultiTaskSkill;
					if (multiSkill.CurrentTask != null)
					{
						System.Type type = multiSkill.CurrentTask.GetType();
						if (type != typeof(Tasks.RunningToTargetTask))
						{
							actor.IsHurt = false;
			    			return false;
						}
					}
				}
				else
				{
			    	actor.IsHurt = false;
			    	return false;
				}
			}

			if (actor.StatusEngine != null)
			{
				if (actor.StatusEngine.HasStatus<Stun>() || actor.StatusEngine.HasStatus<Shackle>())
				{
			    	actor.IsHurt = false;
			    	return false;
				}
			}
			
			if (actor.IsCurrentState<ActorHurtState>())
			{
				actor.IsHurt = true;

				return true;
			}
			
			return actor.IsHurt;
		}
	}
}
