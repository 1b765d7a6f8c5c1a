// Stand-in for EpPathFinding.cs: the distance estimate of the search.
namespace EpPathFinding.cs
{
    public enum HeuristicMode
    {
        /// <summary>
        /// max(|dx|, |dy|).
        /// </summary>
        CHEBYSHEV
    }
}
