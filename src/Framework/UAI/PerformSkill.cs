/*
 * Action that puts the actor into its skill-casting state when begun and then, on each execute,
 * asks the skill engine to cast the skill with the configured id.
 */
using Framework.Character;
using UtilityAI;
using UnityEngine;

namespace Framework.UAI
{
    public class PerformSkill : Action
    {
        [SerializeField]
        private int _id;

        public override void Begin(IContext context)
        {
            ActorContext actorContext = context as ActorContext;
            actorContext.Actor.ChangeState<ActorCastSkillState>();
        }

        public override void Execute(IContext context)
        {
            ActorContext actorContext = context as ActorContext;
            actorContext.Actor.SkillEngine.CastSkillById(_id);
        }

        public override void Stop(IContext context)
        {
            
        }
    } 
}
