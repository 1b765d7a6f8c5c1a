/*
 * A brain decision that is true when the actor's position matches the home transform held by its
 * ActorComeHomeState, using the Compare extension with 0.0001. The actor must have that state.
 */
using UnityEngine;
using TelraNor.AI;
using TelraNor.StateMachine;
using TelraNor.Extensions;
using Framework.Character;

namespace  Framework.AI
{
    [CreateAssetMenu(fileName = "AI_ReachHome", menuName = "Actor/AI/ReachHome")]
	public class AIReachHome : BrainDecision
	{
		public override bool Decide(MachineInterface machine)
		{
			Framework.Character.Actor actor = machine as Framework.Character.Actor;
            Transform home = actor.GetState<ActorComeHomeState>().Home.CachedTransform;

            if (actor.CachedTransform.position.Compare(home.position, 0.0001))
            {
                return true;
            }

            return false;
		}
	}
}
