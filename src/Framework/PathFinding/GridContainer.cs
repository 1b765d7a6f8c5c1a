/*
 * Holds one pathfinding grid: a StaticGrid of walkability flags sized width by height, a Unity
 * Grid for converting between world positions and cells, and a set of border cells around
 * obstacles. Initialize must run before any query, because it creates the flag array, the border
 * set and the StaticGrid. After that, obstacles toggle walkability with SetMovableGroup and
 * register border cells. Movement code then asks for neighbours by direction, walkable checks and
 * jump point paths.
 */
using EpPathFinding.cs;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Framework.PathFinding
{
    [RequireComponent(typeof(Grid))]
    public class GridContainer : MonoBehaviour
    {
        [SerializeField]
        [HideInInspector]
        private Vector3 _offset = Vector3.zero;

        [SerializeField]
        private AgentLayer[] _agentLayers;

        [SerializeField]
        private int _widthCellNumber;

        [SerializeField]
        private int _heightCellNumber;

        [SerializeField]
        private float _cellSize;

        [SerializeField]
        private Vector2 _gridSize;

        [SerializeField]
        [HideInInspector]
        private Grid _gridEditor;

        private bool[][] _nodes;

        private StaticGrid _grid;

        /// <summary>
        /// Eight neighbour directions 45 degrees apart turn a direction vector into a neighbour
        /// index.
        /// </summary>
        public const float ANGLE_STEP = 45f;

        private HashSet<Vector3Int> _obstacleBorderCells;

        public Vector3 Offset => _offset;

        public AgentLayer[] AgentLayers => _agentLayers;

        public StaticGrid Grid => _grid;

        public int WithCellNumber => _widthCellNumber;

        public int HeightCellNumber => _heightCellNumber;

        public float CellSize => _cellSize;

        private void OnDrawGizmos()
        {
        }

        public void Initialize()
        {
            _gridEditor = GetComponent<Grid>();
            _obstacleBorderCells = new HashSet<Vector3Int>();
            // Indexed as _nodes[x][y]; every cell starts walkable.
            _nodes = new bool[_widthCellNumber][];
            for (int i = 0; i < _widthCellNumber; i++)
            {
                _nodes[i] = new bool[_heightCellNumber];
                for (int j = 0; j < _heightCellNumber; j++)
                {
                    _nodes[i][j] = true;
                }
            }
            _grid = new StaticGrid(_widthCellNumber, _heightCellNumber, _nodes);
        }

        public Vector3Int GetNeighbourByIndex(Vector3Int cell, int index)
        {
            Vector3Int newCell = cell;

            // Index 0 is straight up, and indices go counterclockwise in 45-degree steps: 2 is
            // left, 4 is down, 6 is right. Any other index returns the cell unchanged.
            switch (index)
            {
                case 0: newCell.y++; break;
                case 7: newCell.x++; newCell.y++; break;
                case 6: newCell.x++; break;
                case 5: newCell.x++; newCell.y--; break;
                case 4: newCell.y--; break;
                case 3: newCell.x--; newCell.y--; break;
                case 2: newCell.x--; break;
                case 1: newCell.x--; newCell.y++; break;
            };

            return newCell;
        }

        public void Clear()
        {
            // Only the StaticGrid is reset; _obstacleBorderCells keeps its entries.
            _grid.Reset();
        }

        public void SetMovableGroup(Vector3Int topRight, Vector3Int bottomLeft, bool movable)
        {
            // Both corners are inclusive. Example: bottomLeft (2,3) and topRight (3,4) change four
            // cells.
            for (int i = bottomLeft.x; i <= topRight.x; i++)
            {
                for (int j = bottomLeft.y; j <= topRight.y; j++)
                {
                    _grid.SetWalkableAt(i, j, movable);
                }
            }
        }

        public Vector3 UserToOriginalSpace(Vector3 position)
        {
            Vector3 pos = position - _offset;
            pos.x += _cellSize / 2f;
            pos.y += _cellSize / 2f;

            return pos;
        }

        public Vector3 OriginalToUserSpace(Vector3 position)
        {
            Vector3 pos = position + _offset;
            pos.x += _cellSize / 2f;
            pos.y += _cellSize / 2f;

            return pos;
        }

        public List<GridPos> FindPath(JumpPointParam param)
        {
            return JumpPointFinder.FindPath(param);
        }

        public bool IsCellAvailable(Vector3Int cellPos)
        {
            return _grid.IsWalkableAt(cellPos.x, cellPos.y);
        }

        public bool IsWorldPositionAvailable(Vector3 position)
        {
            Vector3Int pos = WorldToCell(position);
            return _grid.IsWalkableAt(pos.x, pos.y);
        }

        public bool IsCellLocationAvailable(Vector3Int position)
        {
            return _grid.IsWalkableAt(position.x, position.y);
        }

        public Vector3Int WorldToCell(Vector3 position)
        {
            return _gridEditor.WorldToCell(position);
        }

        public Vector3 CellToWorld(Vector3Int cell)
        {
            return _gridEditor.CellToWorld(cell);
        }

        public Vector3 CellToWorld(GridPos point)
        {
            return _gridEditor.CellToWorld(new Vector3Int(point.x, point.y, 0));
        }

        public Bounds GetBoundsLocal(Vector3Int cellPosition)
        {
            return _gridEditor.GetBoundsLocal(cellPosition);
        }

        public bool IsNeighbour(Vector3 pos1, Vector3 pos2)
        {
            Vector3Int cellPos1 = WorldToCell(pos1);
            Vector3Int cellPos2 = WorldToCell(pos2);
            return IsNeighbour(cellPos1, cellPos2);
        }

        /// <summary>
        /// Returns true for the eight surrounding cells only, where x and y each differ by at most
        /// one; the same cell gives false, and z is ignored.
        /// </summary>
        public bool IsNeighbour(Vector3Int cell1, Vector3Int cell2)
        {
            if (cell1.x == cell2.x && cell1.y == cell2.y)
                return false;

            if ((cell1.x == cell2.x || cell1.x == cell2.x - 1 || cell1.x == cell2.x + 1) &&
                (cell1.y == cell2.y || cell1.y == cell2.y - 1 || cell1.y == cell2.y + 1)
                )
            {
                return true;
            }

            return false;
        }

        public Vector3Int GetNeighbourDirection(Vector3 position, Vector3 direction)
        {
            Vector3Int cell = WorldToCell(position);
            // Angle gives 0 to 180 degrees from up. A negative cross z means the direction points
            // clockwise of up, so the angle is mirrored into 180 to 360, measuring
            // counterclockwise. Rounding to 45-degree steps and wrapping 8 to 0 picks the index.
            // Example: (1,0,0) gives 90, cross z -1, so 270, index 6, which is right.
            float angle = Vector3.Angle(Vector3.up, direction);

            if (Vector3.Cross(Vector3.up, direction).z < 0)
            {
                angle = 360 - angle;
            }

            int ind = Mathf.RoundToInt(angle / ANGLE_STEP) % 8;
            Vector3Int newCell = GetNeighbourByIndex(cell, ind);
            return newCell;
        }

        public Vector3Int GetNeighbourDirection(Vector3Int cell, Vector3 direction)
        {
            // This uses the same mapping as the position overload but starts from a cell;
            // Vector2.Angle reads only x and y. A zero direction gives angle 0, which selects the
            // cell above.
            float angle = Vector2.Angle(Vector3.up, direction);

            if (Vector3.Cross(Vector3.up, direction).z < 0)
            {
                angle = 360 - angle;
            }

            int ind = Mathf.RoundToInt(angle / ANGLE_STEP) % 8;
            Vector3Int newCell = GetNeighbourByIndex(cell, ind);
            return newCell;
        }

        /// <summary>
        /// Walks up to maxPathLength cells along direction and remembers the last cell in the
        /// border set. It returns that cell when a walkable cell outside the set is reached, or
        /// after the limit; if no border cell was passed, it returns startCell.
        /// </summary>
        public Vector3Int GetFirstWalkableCellDirection(Vector3Int startCell, Vector3 direction, int maxPathLength = 20)
        {
            Vector3Int nextCell = startCell;
            Vector3Int latestBorderCell = startCell;

            for (int i = 0; i < maxPathLength; i++)
            {
                nextCell = GetNeighbourDirection(nextCell, direction);

                if (nextCell != startCell && IsOnBorder(nextCell))
                {
                    latestBorderCell = nextCell;
                }

                if (IsCellLocationAvailable(nextCell) && !this.IsOnBorder(nextCell))
                    return latestBorderCell;
            }

            return latestBorderCell;
        }

        public Vector3Int GetRandomWalkableCellAround(Vector3Int center, int cellRange)
        {
            int minX = Mathf.Clamp(center.x - cellRange, 0, _widthCellNumber - 1);
            int maxX = Mathf.Clamp(center.x + cellRange, 0, _widthCellNumber - 1);
            int minY = Mathf.Clamp(center.y - cellRange, 0, _heightCellNumber - 1);
            int maxY = Mathf.Clamp(center.y - cellRange, 0, _heightCellNumber - 1);

            for (int i = minX; i <= maxX; i++)
            {
                for (int j = minY; j <= maxY; j++)
                {

                }
            }

            return center;
        }

        public bool IsWalkableCellDirection(Vector3Int cell, Vector3 direction)
        {
            Vector3Int newCell = GetNeighbourDirection(cell, direction);
            return _grid.IsWalkableAt(newCell.x, newCell.y);
        }

        public void AddObstacleBorderCell(Vector3Int cell)
        {
            // Blocked cells are not recorded as border cells, so obstacles must block their cells
            // before rings are added.
            if (!IsCellLocationAvailable(cell) || _obstacleBorderCells.Contains(cell))
                return;

            _obstacleBorderCells.Add(cell);
        }

        public void RemoveObstacleBorderCell(Vector3Int cell)
        {
            _obstacleBorderCells.Remove(cell);
        }

        public bool IsOnBorder(Vector3Int cell)
        {
            return _obstacleBorderCells.Contains(cell);
        }
    }
}
