/*
 * Queues path requests by priority and resolves a bounded number of them on each Run call. A
 * request is answered from a PathCache when its start and end cells were solved before; otherwise
 * JumpPointFinder searches and the result is cached. A set of request ids mirrors the queue, so
 * one id cannot be queued twice while it is pending. Results go out through the
 * OnFindingPathComplete event, and Run must be called repeatedly to drain the queue.
 */
using Priority_Queue;
using System.Collections.Generic;
using EpPathFinding.cs;

namespace Framework.PathFinding
{
    public class PathProvider
    {
        public delegate void FindingPathComplele(PathRequest request, List<GridPos> path);

        private SimplePriorityQueue<PathRequest, float> _queue;
        /// <summary>
        /// Ids of requests queued and not yet answered. RequestPath adds to it, and Run removes an
        /// id only after raising the completion event.
        /// </summary>
        private HashSet<int> _enqueuedRequestId;
        private PathCache _cache;

        private PathRequest _currentRequest;
        public int MaxPathPerFrame = 5;
        public event FindingPathComplele OnFindingPathComplete;

        public PathProvider()
        {
            _queue = new SimplePriorityQueue<PathRequest, float>();
            _enqueuedRequestId = new HashSet<int>();
            _cache = new PathCache();
        }

        public PathProvider(int maxPathPerFrame) : this()
        {
            MaxPathPerFrame = maxPathPerFrame;
        }

        public bool HasPendingRequest {
            get { return _queue.Count > 0; }
        }

        /// <summary>
        /// Returns false and queues nothing while a request with the same id is pending.
        /// SimplePriorityQueue dequeues the lowest priority value first, so a request with Priority
        /// 1 is served before one with 5.
        /// </summary>
        public bool RequestPath(PathRequest request)
        {
            if (AlreadyInQueue(request.RequestId)) {
                return false;
            }
            _enqueuedRequestId.Add(request.RequestId);
            _queue.Enqueue(request, request.Priority);
            return true;
        }

        public void Run()
        {
            if (!HasPendingRequest) {
                return;
            }
            // At most MaxPathPerFrame requests are served per call. With 12 queued and 5 per call,
            // three calls serve 5, 5 and 2.
            for (int i = 0; i < MaxPathPerFrame; i++) {
                _currentRequest = _queue.Dequeue();
                List<GridPos> result = null;
                // The cache is looked up by StartCell and EndCell alone, and a hit skips the
                // search entirely.
                if (_cache.HasPath(_currentRequest.StartCell, _currentRequest.EndCell)) {
                    result = _cache.GetPath(_currentRequest.StartCell, _currentRequest.EndCell);
                } else {
                    result = JumpPointFinder.FindPath(_currentRequest.Param);
                    _cache.Cache(result);
                }
                if (OnFindingPathComplete != null) {
                    OnFindingPathComplete(_currentRequest, result);
                }
                // The id leaves the set only after the event, so the same id requested again from
                // inside the handler is refused.
                _enqueuedRequestId.Remove(_currentRequest.RequestId);
                // Leaving as soon as the queue is empty keeps the next iteration from calling
                // Dequeue on an empty queue.
                if (!HasPendingRequest) {
                    _currentRequest = null;
                    break;
                }
            }
        }

        public bool AlreadyInQueue(int requestId)
        {
            return _enqueuedRequestId.Contains(requestId);
        }
    }
}
