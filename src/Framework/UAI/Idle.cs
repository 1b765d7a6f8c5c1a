/*
 * Action that switches the actor to its idle state when it begins and does nothing on each execute
 * or on stop.
 */
using Framework.Character;
using UtilityAI;

namespace Framework.UAI
{
    public class Idle : Action
    {
        public override void Begin(IContext context)
        {
            ActorContext actorContext = context as ActorContext;
            actorContext.Actor.ChangeState<ActorIdleState>();
        }

        public override void Execute(IContext context)
        {
        }

        public override void Stop(IContext context)
        {
        }
    }
}
