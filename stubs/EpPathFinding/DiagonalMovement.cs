// Stand-in for EpPathFinding.cs: when a path may step diagonally.
namespace EpPathFinding.cs
{
    public enum DiagonalMovement
    {
        /// <summary>
        /// Only when both cells beside the diagonal step are walkable.
        /// </summary>
        OnlyWhenNoObstacles
    }
}
