// Stand-in for EpPathFinding.cs: whether a path may end on a blocked cell.
namespace EpPathFinding.cs
{
    public enum EndNodeUnWalkableTreatment
    {
        /// <summary>
        /// The end cell is reachable even when it is blocked.
        /// </summary>
        ALLOW
    }
}
