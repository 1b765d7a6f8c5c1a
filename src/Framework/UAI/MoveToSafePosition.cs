/*
 * Action that, on every execute, tells the movement engine to move the actor to the world origin;
 * begin and stop do nothing.
 */
using Framework.Character;
using UtilityAI;
using UnityEngine;

namespace Framework.UAI
{
    public class MoveToSafePosition : Action
    {
        public override void Begin(IContext context)
        {

        }

        public override void Execute(IContext context)
        {
            ActorContext actorContext = context as ActorContext;
            actorContext.Actor.MovementEngine.MoveTo(Vector3.zero);
        }

        public override void Stop(IContext context)
        {
            
        }
    }
}
