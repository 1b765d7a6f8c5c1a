using System;
using System.Collections.Generic;
using TelraNor.EventSystem;
using UnityEngine;

namespace Framework.Status
{
    /// <summary>
    /// Keeps the statuses of the actor it sits on. Each status is spawned from its prefab as a
    /// child of this object, ticked every frame and removed after its Duration unless it ignores
    /// duration. "ast" is broadcast when a status is added and "rst" when one is removed.
    /// </summary>
    public class StatusEngine : MonoBehaviour
    {
        private readonly List<BaseStatus> _statuses = new List<BaseStatus>();
        private readonly List<BaseStatus> _snapshot = new List<BaseStatus>();

        private bool _ignoreNegativeStatus;
        private float _negativeStatusDurationMul = 1f;

        /// <summary>
        /// While set, negative statuses are refused.
        /// </summary>
        public bool IgnoreNegativeStatus
        {
            set { _ignoreNegativeStatus = value; }
        }

        /// <summary>
        /// Scales the duration of negative statuses added from now on; 0.5 halves a 4 s stun.
        /// </summary>
        public float NegativeStatusDurationMul
        {
            set { _negativeStatusDurationMul = value; }
        }

        /// <summary>
        /// While set, every new status is refused.
        /// </summary>
        public bool IsLocked { get; set; }

        /// <summary>
        /// Returns the new instance, or null when it is refused: the engine is locked, the status
        /// is negative while negatives are ignored, or the source already has MaxStack of it. A
        /// forced status replaces the source's oldest stack instead of being refused.
        /// </summary>
        public BaseStatus AddStatus(GameObject source, int sourceId, GameObject statusPrefab, bool forced = false)
        {
            if (IsLocked || statusPrefab == null)
            {
                return null;
            }

            BaseStatus prefabStatus = statusPrefab.GetComponent<BaseStatus>();
            if (prefabStatus == null)
            {
                return null;
            }

            BaseStatus oldest = null;
            int stacks = 0;
            for (int i = 0; i < _statuses.Count; i++)
            {
                if (_statuses[i].SourceId == sourceId && _statuses[i].Prefab == statusPrefab)
                {
                    if (oldest == null)
                    {
                        oldest = _statuses[i];
                    }
                    stacks++;
                }
            }

            if (stacks >= Mathf.Max(1, prefabStatus.MaxStack))
            {
                if (!forced)
                {
                    return null;
                }
                ClearStatus(oldest);
            }

            GameObject go = PoolFactory.Spawn(statusPrefab, transform);
            BaseStatus status = go.GetComponent<BaseStatus>();

            // Checked on the instance, as some statuses mark themselves negative in Awake.
            if (status.IsNegative && _ignoreNegativeStatus)
            {
                PoolFactory.Despawn(go);
                return null;
            }

            status.Duration = prefabStatus.Duration * (status.IsNegative ? _negativeStatusDurationMul : 1f);
            status.Attach(this, source, sourceId, statusPrefab);
            _statuses.Add(status);
            status.StartStatus();

            Messenger.Broadcast<GameObject, Type>("ast", gameObject, status.GetType());
            return status;
        }

        public void AddStatuses(GameObject source, int sourceId, GameObject[] statusPrefabs)
        {
            if (statusPrefabs == null)
            {
                return;
            }

            foreach (GameObject prefab in statusPrefabs)
            {
                AddStatus(source, sourceId, prefab);
            }
        }

        public void ClearStatus(BaseStatus status)
        {
            if (status == null || !_statuses.Remove(status))
            {
                return;
            }

            // Removed before End, so End sees only the statuses that remain.
            status.Detach();
            PoolFactory.Despawn(status.gameObject);
            Messenger.Broadcast<GameObject, BaseStatus>("rst", gameObject, status);
        }

        public void ClearStatuses(int sourceId)
        {
            ClearWhere(s => s.SourceId == sourceId);
        }

        public void ClearAllStatus()
        {
            ClearWhere(s => true);
        }

        public void ClearAllNegativeStatuses()
        {
            ClearWhere(s => s.IsNegative);
        }

        public bool HasStatus<T>() where T : BaseStatus
        {
            return _statuses.Exists(s => s is T);
        }

        public bool HasStatus(Type type)
        {
            return type != null && _statuses.Exists(s => type.IsInstanceOfType(s));
        }

        public bool HasStatus(int sourceId)
        {
            return _statuses.Exists(s => s.SourceId == sourceId);
        }

        public bool HasStatusWithTag(StatusTag tag)
        {
            return _statuses.Exists(s => s.HasTag(tag));
        }

        public bool IsDebuff()
        {
            return _statuses.Exists(s => s.IsNegative);
        }

        public void SetActiveRenderer(bool active)
        {
            for (int i = 0; i < _statuses.Count; i++)
            {
                _statuses[i].SetActiveRenderer(active);
            }
        }

        private void Update()
        {
            _snapshot.Clear();
            _snapshot.AddRange(_statuses);

            // A status may clear others while it runs, so each one is checked before it ticks.
            foreach (BaseStatus status in _snapshot)
            {
                if (!_statuses.Contains(status))
                {
                    continue;
                }

                status.Execute();

                if (!status.IgnoreDuration)
                {
                    status.ElapsedTime += Time.deltaTime;
                    if (status.ElapsedTime >= status.Duration)
                    {
                        ClearStatus(status);
                    }
                }
            }
        }

        private void ClearWhere(Predicate<BaseStatus> match)
        {
            List<BaseStatus> matches = _statuses.FindAll(match);
            foreach (BaseStatus status in matches)
            {
                ClearStatus(status);
            }
        }
    }
}
