// Stand-in for EpPathFinding.cs: a grid cell, equal by its coordinates.
using System;

namespace EpPathFinding.cs
{
    public struct GridPos : IEquatable<GridPos>
    {
        public static readonly GridPos zero = new GridPos(0, 0);

        public int x;
        public int y;

        public GridPos(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public bool Equals(GridPos other)
        {
            return x == other.x && y == other.y;
        }

        public override bool Equals(object obj)
        {
            return obj is GridPos && Equals((GridPos)obj);
        }

        public override int GetHashCode()
        {
            return (x * 397) ^ y;
        }
    }
}
