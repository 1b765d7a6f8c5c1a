/*
 * Context object that carries the actor to the AI's scorers and actions.
 */
using Framework.Character;
using UtilityAI;

namespace Framework.UAI
{
    public class ActorContext : IContext
    {
        public Actor Actor;
    }
}
