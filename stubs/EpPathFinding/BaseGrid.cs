// Stand-in for EpPathFinding.cs: a grid of walkable and blocked cells.
namespace EpPathFinding.cs
{
    public abstract class BaseGrid
    {
        internal abstract int Width { get; }

        internal abstract int Height { get; }

        /// <summary>
        /// Cells outside the grid are not walkable.
        /// </summary>
        public abstract bool IsWalkableAt(int x, int y);

        internal bool IsInside(GridPos pos)
        {
            return pos.x >= 0 && pos.y >= 0 && pos.x < Width && pos.y < Height;
        }
    }
}
