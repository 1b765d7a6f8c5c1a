/*
 * An idle state for a surface that applies a status to targets standing on it and removes it when
 * they leave or the state exits. While the state is active, each collider on the target mask whose
 * position lies inside the actor's collider gets the status prefab added once. Its StatusEngine is
 * then remembered by collider instance id. Exit and trigger exit clear the statuses sourced from
 * this GameObject's instance id.
 */
using System.Collections.Generic;
using UnityEngine;
using Framework.Status;
using TelraNor.StateMachine;
using TelraNor.Util;
using TelraNor.Extensions;

namespace Framework.Character
{   
    public class StatusSurfaceIdleState : State<Actor>
    {
    #region Parameters

        [SerializeField]
        private GameObject _statusPrefab;
        [SerializeField]
        private LayerMask _targetMask;
        [SerializeField]
        private string _idleAnimation;

        private float _timer;
        /// <summary>
        /// Maps collider instance id to the StatusEngine that received the status; its keys stop
        /// the status being re-added on every TriggerStay.
        /// </summary>
        private Dictionary<int, StatusEngine> _statusDict;


    #endregion

    #region Properties

        public float Duration
        {
            get;
            set;
        }

        public GameObject StatusPrefab
        {
            get
            {
                return _statusPrefab;
            }
        }

    #endregion

    #region UnityMethods

        protected override void Awake()
        {
            base.Awake();

            _statusDict = new Dictionary<int, StatusEngine>();
        }
        
        public override void Enter()
        {
            base.Enter();

            // Each visit starts empty, so targets from an earlier visit are not treated as already
            // affected.
            _statusDict.Clear();

            if (_idleAnimation.IsNotEmpty())
            {
                machine.AnimationEngine.ChangeAnimation(_idleAnimation, true);
            }
        }
        
        public override void Exit()
        {
            base.Exit();

            foreach (StatusEngine engine in _statusDict.Values)
            {
                engine.ClearStatuses(gameObject.GetInstanceID());
            }

            _statusDict.Clear();
        }

        public override void TriggerStayEvent2D(Collider2D other)
        {
            base.TriggerStayEvent2D(other);

            // The status applies only once the other collider's transform position is inside the
            // actor's collider, so a bare edge overlap is not enough.
            if (_targetMask.Contains(other.gameObject) == false
             || machine.ActorCollider.OverlapPoint(other.transform.position) == false
             || _statusDict.ContainsKey(other.GetInstanceID()))
            {
                return;
            }

            StatusEngine engine = other.GetComponent<StatusEngine>();
            if (engine != null)
            {
                BaseStatus status = engine.AddStatus(gameObject, gameObject.GetInstanceID(), _statusPrefab, false);
                // An engine is recorded only after it accepts the status, so a refused add is
                // tried again on later stays.
                if (status != null)
                {
                    status.IgnoreDuration = true;
                    _statusDict.Add(other.GetInstanceID(), engine);
                }
            }
        }

        public override void TriggerExitEvent2D(Collider2D other)
        {
            base.TriggerExitEvent2D(other);

            if (_targetMask.Contains(other.gameObject) == false)
            {
                return;
            }

            int id = other.GetInstanceID();
            if (_statusDict.ContainsKey(id))
            {
                StatusEngine engine = _statusDict[id];
                engine.ClearStatuses(gameObject.GetInstanceID());
                _statusDict.Remove(id);
            }
        }
    #endregion
    }
}
