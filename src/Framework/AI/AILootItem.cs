/*
 * A brain decision that is true while the actor's loot state reports a loot in progress; the actor
 * must have an ActorLootState.
 */
using UnityEngine;
using TelraNor.AI;
using TelraNor.StateMachine;
using Framework.Character;

namespace  Framework.AI
{
    [CreateAssetMenu(fileName = "AI_LootItem", menuName = "Actor/AI/LootItem")]
	public class AILootItem : BrainDecision
	{
		public override bool Decide(MachineInterface machine)
		{
			Framework.Character.Actor actor = machine as Framework.Character.Actor;

			return actor.GetState<ActorLootState>().IsLooting;
		}
	}
}
