// Stand-in for EpPathFinding.cs: grid path search (A* over the eight neighbours).
using System;
using System.Collections.Generic;
using Priority_Queue;

namespace EpPathFinding.cs
{
    public static class JumpPointFinder
    {
        private const float DIAGONAL_COST = 1.41421356f;

        /// <summary>
        /// Returns the shortest path as every cell from start to end, both included; empty when
        /// there is none. The start cell and the end cell may be blocked. A diagonal step needs
        /// both cells beside it walkable.
        /// </summary>
        public static List<GridPos> FindPath(JumpPointParam param)
        {
            // Unlike EpPathFinding, whose FindPath returns only the jump points where the path
            // turns and leaves the cells between them to GetFullPath, this stub runs plain A* and
            // lists every cell along the way.
            var path = new List<GridPos>();
            BaseGrid grid = param.Grid;
            GridPos start = param.Start;
            GridPos end = param.End;
            if (grid == null || !grid.IsInside(start) || !grid.IsInside(end))
            {
                return path;
            }

            var open = new SimplePriorityQueue<GridPos, float>();
            var cost = new Dictionary<GridPos, float>();
            var parent = new Dictionary<GridPos, GridPos>();
            var closed = new HashSet<GridPos>();
            cost[start] = 0f;
            open.Enqueue(start, Heuristic(start, end));

            while (open.Count > 0)
            {
                GridPos current = open.Dequeue();
                if (current.Equals(end))
                {
                    path.Add(current);
                    while (parent.TryGetValue(current, out current))
                    {
                        path.Add(current);
                    }
                    path.Reverse();
                    return path;
                }

                closed.Add(current);
                for (int dx = -1; dx <= 1; dx++)
                {
                    for (int dy = -1; dy <= 1; dy++)
                    {
                        var next = new GridPos(current.x + dx, current.y + dy);
                        if ((dx == 0 && dy == 0) || closed.Contains(next) || !grid.IsInside(next))
                        {
                            continue;
                        }

                        if (!grid.IsWalkableAt(next.x, next.y) && !next.Equals(end))
                        {
                            continue;
                        }

                        bool diagonal = dx != 0 && dy != 0;
                        if (diagonal && (!grid.IsWalkableAt(current.x + dx, current.y) || !grid.IsWalkableAt(current.x, current.y + dy)))
                        {
                            continue;
                        }

                        float nextCost = cost[current] + (diagonal ? DIAGONAL_COST : 1f);
                        float known;
                        if (cost.TryGetValue(next, out known) && known <= nextCost)
                        {
                            continue;
                        }

                        cost[next] = nextCost;
                        parent[next] = current;
                        float priority = nextCost + Heuristic(next, end);
                        if (open.Contains(next))
                        {
                            open.UpdatePriority(next, priority);
                        }
                        else
                        {
                            open.Enqueue(next, priority);
                        }
                    }
                }
            }

            return path;
        }

        private static float Heuristic(GridPos a, GridPos b)
        {
            return Math.Max(Math.Abs(a.x - b.x), Math.Abs(a.y - b.y));
        }
    }
}
