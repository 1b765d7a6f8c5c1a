/*
 * A brain decision that reports whether the actor is dead. It sets the Die flag once health
 * reaches zero, and at that moment switches the AI off and locks and clears the status engine.
 */
using UnityEngine;
using TelraNor.AI;
using TelraNor.StateMachine;

namespace  Framework.AI
{
    [CreateAssetMenu(fileName = "AI_Dead", menuName = "Actor/AI/Dead")]
	public class AIDead : BrainDecision
	{
		public override bool Decide(MachineInterface machine)
		{
			Framework.Character.Actor actor = machine as Framework.Character.Actor;
			
			// Once Die is set, it stays true here and health is not checked again.
			if (actor.Die)
			{
			    return true;	
			}
			
		    actor.Die = actor.Health.CurrentHealth <= 0;
            if (actor.Die)
            {
                actor.EnableAI = false;

                if (actor.StatusEngine != null)
                {
                    actor.StatusEngine.IsLocked = true;
                    actor.StatusEngine.ClearAllStatus();
                }
                return true;
            }

			return actor.Die;
		}
	}
}
