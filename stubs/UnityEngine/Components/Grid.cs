// Stand-in for the Unity engine (UnityEngine): rectangular cell grid (cell <-> world conversions)
using System;

namespace UnityEngine
{
    public class Grid : Behaviour
    {
        [SerializeField]
        private Vector3 _cellSize = new Vector3(1f, 1f, 0f);

        public Vector3 cellSize { get { return _cellSize; } set { _cellSize = value; } }

        public Vector3 CellToWorld(Vector3Int cellPosition)
        {
            return transform.TransformPoint(CellToLocal(cellPosition));
        }

        public Vector3Int WorldToCell(Vector3 worldPosition)
        {
            Vector3 local = transform.InverseTransformPoint(worldPosition);
            // Unity's Grid also applies cellGap here, which this stub lacks, so only gap-free
            // grids match.
            return new Vector3Int(Floor(local.x, _cellSize.x), Floor(local.y, _cellSize.y), Floor(local.z, _cellSize.z));
        }

        public Bounds GetBoundsLocal(Vector3Int cellPosition)
        {
            return new Bounds(CellToLocal(cellPosition) + _cellSize * 0.5f, _cellSize);
        }

        private Vector3 CellToLocal(Vector3Int cell)
        {
            return new Vector3(cell.x * _cellSize.x, cell.y * _cellSize.y, cell.z * _cellSize.z);
        }

        private static int Floor(float value, float size)
        {
            return size == 0f ? 0 : (int)Math.Floor(value / size);
        }
    }
}
