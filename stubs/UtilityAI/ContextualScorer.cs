// Stand-in for UtilityAI: scores one aspect of a context for an action.
using UnityEngine;

namespace UtilityAI
{
    public abstract class ContextualScorer : ScriptableObject
    {
        public float Score(IContext context)
        {
            return RawScore(context);
        }

        protected abstract float RawScore(IContext context);
    }
}
