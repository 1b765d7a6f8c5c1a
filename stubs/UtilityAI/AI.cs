// Stand-in for UtilityAI: each Process scores the brain's options and runs the best one.
namespace UtilityAI
{
    public class AI
    {
        private readonly Brain _brain;
        private Action _current;

        public AI(Brain brain)
        {
            _brain = brain;
        }

        /// <summary>
        /// The highest score wins, the first listed on a tie. A new winner is begun after the old
        /// one is stopped; the winner is executed on every call.
        /// </summary>
        public void Process(IContextProvider provider)
        {
            if (_brain == null || _brain.Options == null)
            {
                return;
            }

            IContext context = provider.GetContext();
            Action best = null;
            float bestScore = 0f;
            foreach (Action option in _brain.Options)
            {
                if (option == null)
                {
                    continue;
                }

                float score = option.Score(context);
                if (best == null || score > bestScore)
                {
                    best = option;
                    bestScore = score;
                }
            }

            if (best != _current)
            {
                if (_current != null)
                {
                    _current.Stop(context);
                }
                _current = best;
                if (_current != null)
                {
                    _current.Begin(context);
                }
            }

            if (_current != null)
            {
                _current.Execute(context);
            }
        }
    }
}
