/*
 * Marks the cells covered by a box collider as unwalkable on each grid and records a one-cell ring
 * around them as border cells. Those rings are then used to answer border queries and to walk out
 * of the obstacle. Bounds come either from runtime recalculation over active grids or from
 * serialized values paired with GridManager's grids by index. GridManager blocks cells for all
 * obstacles before adding any ring, because border cells are accepted only while still walkable.
 * Disabling the object makes its blocked rectangle walkable again.
 */
using TelraNor.Util;
using System.Collections.Generic;
using UnityEngine;

namespace Framework.PathFinding
{
    [RequireComponent(typeof(BoxCollider2D))]
    public class Blockable : MonoBehaviour
    {
        [SerializeField]
        private BoxCollider2D _collider;

        [SerializeField]
        private BlockableBounds[] _blockableBounds;

        [SerializeField]
        private bool _recalculateAtRuntime = true;

        /// <summary>
        /// Per-grid cell rectangle: TopRight and BottomLeft enclose the blocked cells inclusively,
        /// and the Safe pair is that rectangle grown by one cell and clamped into the grid.
        /// </summary>
        [System.Serializable]
        private class BlockableBounds
        {
            public GridContainer GridMap;
            public Vector3Int TopRight;
            public Vector3Int BottomLeft;

            public Vector3Int TopRightSafe;
            public Vector3Int BottomLeftSafe;
        }

        private void Awake()
        {
            // Recalculation fills bounds only for active grids and sets each GridMap itself;
            // otherwise the loop below assigns GridContainers by index.
            if (_recalculateAtRuntime)
            {
                CalculateBlockableBounds();
            }
            else
            {
                for (int i = 0; i < _blockableBounds.Length; i++)
                {
                    // Entry i of the serialized array is paired with GridContainers[i], so the
                    // array order must match the grid list and must not be longer.
                    _blockableBounds[i].GridMap = SingletonMonoBehaviour<GridManager>.Instance.GridContainers[i];
                }
            }
        }

        private void OnDisable()
        {
            foreach (var blockableBound in _blockableBounds)
            {
                // Reverses InitializeBlockedCells over the same inclusive rectangle on each grid.
                blockableBound.GridMap.SetMovableGroup(blockableBound.TopRight, blockableBound.BottomLeft, true);
            }
        }

        public void InitializeBlockedCells()
        {
            foreach (var blockableBound in _blockableBounds)
            {
                blockableBound.GridMap.SetMovableGroup(blockableBound.TopRight, blockableBound.BottomLeft, false);
            }
        }

        public void InitializeBorderCells()
        {
            foreach (var blockableBound in _blockableBounds)
            {
                GridContainer grid = blockableBound.GridMap;

                // Top and bottom rows of the Safe ring; the side loop below revisits the four
                // corners, which the border set ignores as duplicates. Example: safe x 2..5 and y
                // 3..6 give cells (2..5, 3) and (2..5, 6).
                for (int i = blockableBound.BottomLeftSafe.x; i <= blockableBound.TopRightSafe.x; i++)
                {
                    grid.AddObstacleBorderCell(new Vector3Int(i, blockableBound.BottomLeftSafe.y, 0));
                    grid.AddObstacleBorderCell(new Vector3Int(i, blockableBound.TopRightSafe.y, 0));
                }

                for (int i = blockableBound.BottomLeftSafe.y; i <= blockableBound.TopRightSafe.y; i++)
                {
                    grid.AddObstacleBorderCell(new Vector3Int(blockableBound.BottomLeftSafe.x, i, 0));
                    grid.AddObstacleBorderCell(new Vector3Int(blockableBound.TopRightSafe.x, i, 0));
                }
            }
        }

        public bool IsOnBorder(GridContainer grid, Vector3Int cellLocation)
        {
            foreach (var blockableBound in _blockableBounds)
            {
                if (blockableBound.GridMap != grid)
                    continue;

                // A cell is on the border when it lies on the Safe rectangle's perimeter, either
                // on the top or bottom row within the x span or on the left or right column within
                // the y span. Only entries for the given grid are checked.
                if (cellLocation.x >= blockableBound.BottomLeftSafe.x && cellLocation.x <= blockableBound.TopRightSafe.x)
                {
                    if (cellLocation.y == blockableBound.BottomLeftSafe.y || cellLocation.y == blockableBound.TopRightSafe.y)
                        return true;
                }

                if (cellLocation.y >= blockableBound.BottomLeftSafe.y && cellLocation.y <= blockableBound.TopRightSafe.y)
                {
                    if (cellLocation.x == blockableBound.BottomLeftSafe.x || cellLocation.x == blockableBound.TopRightSafe.x)
                        return true;
                }
            }

            return false;
        }

        public void CalculateBlockableBounds()
        {
            if (SingletonMonoBehaviour<GridManager>.Instance != null)
            {
                List<BlockableBounds> bounds = new List<BlockableBounds>();

                // leftTopLocalPos starts at the collider center in world space. Adding and
                // subtracting half the size gives the two corners, without applying the
                // transform's rotation or scale.
                Vector3 offset = _collider.offset;
                Vector3 size = _collider.size;
                Vector3 leftTopLocalPos = transform.position + offset;
                Vector3 rightTopLocalPos = leftTopLocalPos;
                Vector3 leftBottomLocalPos = leftTopLocalPos;
                rightTopLocalPos.x += size.x / 2;
                rightTopLocalPos.y += size.y / 2;
                leftBottomLocalPos.x -= size.x / 2;
                leftBottomLocalPos.y -= size.y / 2;

                bounds.Clear();

                foreach (var grid in SingletonMonoBehaviour<GridManager>.Instance.GridContainers)
                {
                    if (grid.gameObject.activeInHierarchy == false)
                        continue;

                    BlockableBounds gridBound = new BlockableBounds();
                    gridBound.GridMap = grid;
                    // Corners are converted per grid, so grids with different cell sizes or
                    // origins each get their own cell rectangle.
                    gridBound.TopRight = grid.WorldToCell(rightTopLocalPos);
                    gridBound.BottomLeft = grid.WorldToCell(leftBottomLocalPos);
                    // Example: TopRight (4,7) in a 10 by 8 grid gives TopRightSafe (5,7), because
                    // y 8 clamps to HeightCellNumber - 1 = 7.
                    gridBound.TopRightSafe.x = Mathf.Clamp(gridBound.TopRight.x + 1, 0, grid.WithCellNumber - 1);
                    gridBound.TopRightSafe.y = Mathf.Clamp(gridBound.TopRight.y + 1, 0, grid.HeightCellNumber - 1);
                    gridBound.BottomLeftSafe.x = Mathf.Clamp(gridBound.BottomLeft.x - 1, 0, grid.WithCellNumber - 1);
                    gridBound.BottomLeftSafe.y = Mathf.Clamp(gridBound.BottomLeft.y - 1, 0, grid.HeightCellNumber - 1);
                    bounds.Add(gridBound);
                }

                // Replaces the serialized bounds; with no GridManager instance, the old array is
                // kept.
                _blockableBounds = bounds.ToArray();
            }
        }

        /// <summary>
        /// Steps up to six cells from startCell toward the 45-degree neighbour nearest to
        /// direction, remembering the last cell on this obstacle's ring. It returns that cell once
        /// it reaches a walkable cell outside the grid's border set, or after six steps. It returns
        /// startCell at once if a step leaves movementBound, and also when no ring cell was passed.
        /// </summary>
        public Vector3Int GetExitBorderCell(GridContainer grid, Vector3Int startCell, Vector3 direction, Bound2D movementBound = null)
        {
            BlockableBounds bounds = GetBoundsByGrid(grid);
            Vector3Int goal = startCell;

            Vector3Int latestBorder = startCell;

            int maxWalk = 6;
            for (int i = 0; i < maxWalk; i++)
            {
                Vector3Int next = grid.GetNeighbourDirection(goal, direction);

                if (movementBound != null)
                {
                    if (!movementBound.Contains(grid.CellToWorld(next)))
                    {
                        return startCell;
                    }
                }

                goal = next;

                if (goal != startCell && IsOnBorder(grid, goal))
                {
                    latestBorder = goal;
                }

                if (grid.IsCellLocationAvailable(goal) && !grid.IsOnBorder(goal))
                    return latestBorder;
            }

            return latestBorder;
        }

        private bool IsOnBorder(Vector3Int cell, BlockableBounds bounds)
        {
            if (cell.x == bounds.TopRightSafe.x || cell.x == bounds.BottomLeftSafe.x)
            {
                if (cell.y == bounds.TopRightSafe.y || cell.y == bounds.BottomLeftSafe.y)
                    return true;
            }

            if (cell.y == bounds.TopRightSafe.y && cell.x >= bounds.BottomLeftSafe.x && cell.x <= bounds.TopRightSafe.x)
                return true;

            if (cell.y == bounds.BottomLeftSafe.y && cell.x >= bounds.BottomLeftSafe.x && cell.x <= bounds.TopRightSafe.x)
                return true;

            if (cell.x == bounds.TopRightSafe.x && cell.y >= bounds.BottomLeftSafe.y && cell.y <= bounds.TopRightSafe.y)
                return true;

            if (cell.x == bounds.BottomLeftSafe.x && cell.y >= bounds.BottomLeftSafe.y && cell.y <= bounds.TopRightSafe.y)
                return true;

            return false;
        }

        /// <summary>
        /// Returns the first entry for the given grid, or null when none matches.
        /// </summary>
        private BlockableBounds GetBoundsByGrid(GridContainer grid)
        {
            foreach (var blockableBound in _blockableBounds)
            {
                if (blockableBound.GridMap == grid)
                    return blockableBound;
            }

            return null;
        }
    }
}
