/*
 * Carries one path search: its id, start and end cells, queue priority and the JumpPointParam that
 * JumpPointFinder reads. Param is built with unwalkable end nodes allowed, diagonal moves only
 * when no obstacle blocks them, and the Chebyshev heuristic. Set refills an existing request
 * without building a new parameter object.
 */
using EpPathFinding.cs;

namespace Framework.PathFinding
{
    public class PathRequest
    {
        public GridPos StartCell;
        public GridPos EndCell;
        public float Priority;

        public int RequestId { get; private set; }

        public JumpPointParam Param;

        /// <summary>
        /// Leaves Param with no grid and zero cells, and StartCell and EndCell at their defaults.
        /// Set fills them in later.
        /// </summary>
        public PathRequest(int requestId)
        {
            RequestId = requestId;
            Param = new JumpPointParam((BaseGrid)null, GridPos.zero, GridPos.zero, EndNodeUnWalkableTreatment.ALLOW, DiagonalMovement.OnlyWhenNoObstacles, HeuristicMode.CHEBYSHEV);
        }

        public PathRequest(int requestId, GridContainer grid, GridPos startCell, GridPos endCell, float priority)
        {
            RequestId = requestId;
            StartCell = startCell;
            EndCell = endCell;
            Param = new JumpPointParam(grid.Grid, startCell, endCell, EndNodeUnWalkableTreatment.ALLOW, DiagonalMovement.OnlyWhenNoObstacles, HeuristicMode.CHEBYSHEV);
            Priority = priority;
        }

        /// <summary>
        /// Reuses the existing Param by resetting its cells and grid, so the movement and heuristic
        /// options chosen in the constructor stay. Changing RequestId here also changes the id that
        /// PathProvider checks for duplicates.
        /// </summary>
        public void Set(int requestId, GridContainer grid, GridPos startCell, GridPos endCell, float priority)
        {
            RequestId = requestId;
            StartCell = startCell;
            EndCell = endCell;
            Param.Reset(startCell, endCell, grid.Grid);
            Priority = priority;
        }
    }
}
