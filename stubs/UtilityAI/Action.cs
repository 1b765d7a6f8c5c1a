// Stand-in for UtilityAI: an option of a brain; its score is the sum of its scorers.
using UnityEngine;

namespace UtilityAI
{
    public abstract class Action : ScriptableObject
    {
        [SerializeField]
        private ContextualScorer[] _scorers;

        protected virtual void Awake()
        {
        }

        public abstract void Begin(IContext context);

        public abstract void Execute(IContext context);

        public abstract void Stop(IContext context);

        public float Score(IContext context)
        {
            float score = 0f;
            if (_scorers != null)
            {
                foreach (ContextualScorer scorer in _scorers)
                {
                    if (scorer != null)
                    {
                        score += scorer.Score(context);
                    }
                }
            }
            return score;
        }
    }
}
