/*
 * Singleton that owns the pathfinding grids, the registered obstacles and a queue of path
 * requests. Awake initializes every grid, collects a Blockable from each active child of the
 * obstacle root and applies them all. Update runs the path provider, which is built with
 * _maxPathPerFrame, once per frame. Finished paths return through OnFindingPathComplete, which
 * finds the caller's callback by request id, invokes it and returns the request to the pool.
 */
using EpPathFinding.cs;
using TelraNor.Pooling;
using TelraNor.Util;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Framework.PathFinding
{
    public class GridManager : SingletonMonoBehaviour<GridManager>
    {
        [SerializeField]
        private GridContainer[] _grids;

        [SerializeField]
        private Transform _obstacleRoot;

        private List<Blockable> _obstacles;

        private PathProvider _pathProvider;

        private Dictionary<int, Action<List<GridPos>>> _requestCallbacks;

        private ObjectPool<PathRequest> _pathRequestPool;

        [SerializeField]
        [Range(0, 50)]
        private int _maxPathPerFrame = 5;

        #region properties
        public GridContainer[] GridContainers => _grids;
        #endregion

        #region unity methods
        private void OnEnable()
        {
            // _pathProvider exists here because Unity calls Awake before OnEnable on the same
            // object.
            _pathProvider.OnFindingPathComplete += OnFindingPathComplete;
        }
        private void OnDisable()
        {
            _pathProvider.OnFindingPathComplete -= OnFindingPathComplete;
        }

        protected override void Awake()
        {
            base.Awake();

            _pathProvider = new PathProvider(_maxPathPerFrame);
            _requestCallbacks = new Dictionary<int, Action<List<GridPos>>>();
            _pathRequestPool = new ObjectPool<PathRequest>(() => new PathRequest(0), _maxPathPerFrame);

            foreach (var grid in _grids)
            {
                grid.Initialize();
            }

            _obstacles = new List<Blockable>(5);
            for (int i = 0; i < _obstacleRoot.childCount; i++)
            {
                if (_obstacleRoot.GetChild(i).gameObject.activeInHierarchy)
                {
                    // Searches the child and its descendants and takes the first Blockable found;
                    // children without one are skipped.
                    Blockable childObstacle = _obstacleRoot.GetChild(i).GetComponentInChildren<Blockable>();
                    if (childObstacle != null)
                    {
                        _obstacles.Add(childObstacle);
                    }
                }
            }
            InitializeObstacles();
        }

        private void Update()
        {
            _pathProvider.Run();
        }
        #endregion

        #region public methods
        public bool IsCellAvailableAt(AgentLayer agentLayer, Vector3 position)
        {
            var grid = GetGrid(agentLayer);

            if (grid != null)
            {
                return grid.IsWorldPositionAvailable(position);
            }

            return false;
        }

        /// <summary>
        /// Returns the first grid, in _grids order, whose AgentLayers contains agentLayer, or null.
        /// </summary>
        public GridContainer GetGrid(AgentLayer agentLayer)
        {
            foreach (var grid in _grids)
            {
                foreach (var layer in grid.AgentLayers)
                {
                    if (agentLayer == layer)
                    {
                        return grid;
                    }
                }
            }
            return null;
        }

        public void AddObstacle(Blockable obstacle)
        {
            if (!_obstacles.Contains(obstacle))
            {
                _obstacles.Add(obstacle);
            }
        }

        public void InitializeObstacles()
        {
            // Each obstacle blocks its cells before any ring is added, because
            // AddObstacleBorderCell skips unwalkable cells, so ring cells inside a neighbouring
            // obstacle stay out of the border set. AddObstacle and RemoveObstacle change only the
            // list; the grids change on the next call here.
            foreach (var grid in _grids)
            {
                grid.Clear();
            }

            for (int i = 0; i < _obstacles.Count; i++)
            {
                _obstacles[i].InitializeBlockedCells();
            }

            for (int i = 0; i < _obstacles.Count; i++)
            {
                _obstacles[i].InitializeBorderCells();
            }
        }

        public void RemoveObstacle(Blockable obstacle)
        {
            _obstacles.Remove(obstacle);
        }

        public bool RequestPath(int requestId, AgentLayer agentLayer, GridPos startCell, GridPos endCell, Action<List<GridPos>> OnComplete)
        {
            // An id already in the queue counts as success, and its stored callback is kept.
            if (_pathProvider.AlreadyInQueue(requestId))
            {
                return true;
            }

            GridContainer grid = GetGrid(agentLayer);
            // The squared world distance between the start and end cells is stored with the
            // request.
            float wantedDistance = Vector3.SqrMagnitude(grid.CellToWorld(startCell) - grid.CellToWorld(endCell));
            PathRequest pathRequest = _pathRequestPool.GetItem();
            pathRequest.Set(requestId, grid, startCell, endCell, wantedDistance);
            bool isRequested = _pathProvider.RequestPath(pathRequest);

            // The callback is stored only when the provider accepts the request; a rejected
            // request goes straight back to the pool.
            if (isRequested)
            {
                _requestCallbacks.Add(requestId, OnComplete);
            }
            else
            {
                _pathRequestPool.ReleaseItem(pathRequest);
            }

            return isRequested;
        }

        private void OnFindingPathComplete(PathRequest request, List<GridPos> path)
        {
            int key = request.RequestId;

            if (_requestCallbacks.ContainsKey(key))
            {
                _requestCallbacks[key].Invoke(path);
                // The callback is removed after it runs, so the same id can be requested again.
                _requestCallbacks.Remove(key);
                _pathRequestPool.ReleaseItem(request);
            }
        }
        #endregion
    }
}
