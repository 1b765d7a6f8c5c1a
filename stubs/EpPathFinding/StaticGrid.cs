// Stand-in for EpPathFinding.cs: a fixed-size grid whose cells are switched on and off.
namespace EpPathFinding.cs
{
    public class StaticGrid : BaseGrid
    {
        private readonly bool[][] _walkable;
        private readonly int _width;
        private readonly int _height;

        /// <summary>
        /// nodes is indexed [x][y]; the grid keeps its own copy.
        /// </summary>
        public StaticGrid(int width, int height, bool[][] nodes)
        {
            _width = width;
            _height = height;
            _walkable = new bool[width][];
            for (int x = 0; x < width; x++)
            {
                _walkable[x] = new bool[height];
                for (int y = 0; y < height; y++)
                {
                    _walkable[x][y] = nodes == null || nodes[x][y];
                }
            }
        }

        internal override int Width
        {
            get { return _width; }
        }

        internal override int Height
        {
            get { return _height; }
        }

        public override bool IsWalkableAt(int x, int y)
        {
            return IsInside(new GridPos(x, y)) && _walkable[x][y];
        }

        /// <summary>
        /// Cells outside the grid are ignored.
        /// </summary>
        public void SetWalkableAt(int x, int y, bool walkable)
        {
            if (IsInside(new GridPos(x, y)))
            {
                _walkable[x][y] = walkable;
            }
        }

        /// <summary>
        /// Makes every cell walkable again, before the obstacles are laid anew.
        /// </summary>
        public void Reset()
        {
            for (int x = 0; x < _width; x++)
            {
                for (int y = 0; y < _height; y++)
                {
                    _walkable[x][y] = true;
                }
            }
        }
    }
}
