// Stand-in for EpPathFinding.cs: one search request: the grid and its start and end cells.
namespace EpPathFinding.cs
{
    /// <summary>
    /// Each of the three rule enums has one value, and JumpPointFinder always follows it.
    /// </summary>
    public class JumpPointParam
    {
        public JumpPointParam(BaseGrid grid, GridPos startPos, GridPos endPos, EndNodeUnWalkableTreatment endNodeTreatment,
            DiagonalMovement diagonalMovement, HeuristicMode mode)
        {
            Reset(startPos, endPos, grid);
        }

        internal BaseGrid Grid { get; private set; }

        internal GridPos Start { get; private set; }

        internal GridPos End { get; private set; }

        public void Reset(GridPos startPos, GridPos endPos, BaseGrid searchGrid)
        {
            Start = startPos;
            End = endPos;
            Grid = searchGrid;
        }
    }
}
