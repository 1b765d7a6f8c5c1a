/*
 * Stores grid paths keyed by their first and last cell, so a later request between the same two
 * cells, in either direction, can reuse a path instead of searching again. Cache files each path
 * under start then end, and files a reversed copy under end then start. HasPath and GetPath then
 * look the pair up in the two-level dictionary. Paths shorter than MinPathLength are never stored.
 */
using System.Collections.Generic;
using EpPathFinding.cs;

namespace Framework.PathFinding
{
    public class PathCache
    {
        /// <summary>
        /// The outer key is a path's start cell and the inner key its end cell. A cached pair
        /// normally appears twice: start to end holds the path, and end to start holds its reversed
        /// copy.
        /// </summary>
        private Dictionary<GridPos, Dictionary<GridPos, List<GridPos>>> _cache;
        /// <summary>
        /// Paths with fewer points than this are not stored. With the default of 5, a four-cell
        /// path is searched again on every request.
        /// </summary>
        public int MinPathLength = 5;

        public PathCache()
        {
            _cache = new Dictionary<GridPos, Dictionary<GridPos, List<GridPos>>>();
        }

        public PathCache(int minPathLength)
        {
            _cache = new Dictionary<GridPos, Dictionary<GridPos, List<GridPos>>>();
            MinPathLength = minPathLength;
        }

        /// <summary>
        /// Sums the sizes of the inner dictionaries, so one path cached in both directions counts
        /// as two.
        /// </summary>
        public int PathCount {
            get {
                int result = 0;
                foreach (var startKey in _cache.Keys) {
                    result += _cache[startKey].Count;
                }
                return result;
            }
        }

        public void Cache(List<GridPos> path)
        {
            if (path.Count < MinPathLength) {
                return;
            }

            var start = path[0];
            var end = path[path.Count - 1];

            // The reversed copy is a new list, so reversing it leaves the caller's path untouched.
            // The forward path is stored as the list passed in.
            var reversePath = new List<GridPos>(path);
            reversePath.Reverse();

            // When start has no slot yet, endSlot becomes start's slot. startSlot maps start to
            // the reversed path and becomes end's slot when end has none.
            if (!_cache.ContainsKey(start)) {
                var startSlot = new Dictionary<GridPos, List<GridPos>>();
                startSlot.Add(start, reversePath);

                var endSlot = new Dictionary<GridPos, List<GridPos>>();
                endSlot.Add(end, path);

                _cache.Add(start, endSlot);

                if (_cache.ContainsKey(end)) {
                    _cache[end].Add(start, reversePath);
                }
                else {
                    _cache.Add(end, startSlot);
                }
            }
            else {
                // If start to end is already cached nothing changes, so the first path stored for
                // a pair is kept.
                if (!_cache[start].ContainsKey(end)) {
                    _cache[start].Add(end, path);
                    if (_cache.ContainsKey(end)) {
                        _cache[end].Add(start, reversePath);
                    }
                    else {
                        var endSlot = new Dictionary<GridPos, List<GridPos>>();
                        endSlot.Add(start, reversePath);

                        _cache.Add(end, endSlot);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the stored list itself, so any change a caller makes to it shows up in later
        /// lookups. Returns null when the pair is not cached.
        /// </summary>
        public List<GridPos> GetPath(GridPos start, GridPos end)
        {
            if (HasPath(start, end)) {
                return _cache[start][end];
            }
            return null;
        }

        public bool HasPath(GridPos start, GridPos end)
        {
            return _cache.ContainsKey(start) && _cache[start].ContainsKey(end);
        }
    }
}
