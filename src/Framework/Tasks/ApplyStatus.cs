/*
 * Applies a set of status prefabs to colliders in a circle around this object. When _period is
 * zero it applies them once in Begin and completes. When the period is positive, Begin resets a
 * timer and Run reapplies the statuses each time the accumulated frame time reaches the period.
 * Each application queries Physics2D on _targetLayerMask into a buffer sized _targetNumber. It
 * then hands the statuses to every hit object's StatusEngine, with this object and its instance ID
 * as the source.
 */
using System;
using Framework.Attributes;
using Framework.Skill;
using Framework.Status;
using TelraNor.Extensions;
using TelraNor.Inspector;
using TelraNor.TaskManagement;
using UnityEngine;

namespace Framework.Tasks
{
    public class ApplyStatus : Task
    {

        [SerializeField]
        [Range(0, 10)]
        private float _hitRadius = 1;

        [SerializeField]
        private LayerMask _targetLayerMask;

        [SerializeField]
        private int _targetNumber = 1;

        [SerializeField]
        [Range(0, 10)]
        private float _period;

        [SerializeField]
        private GameObject[] _statuses;

        private Collider2D[] _targets;

        private float _timer;

        protected override void Awake()
        {
            base.Awake();
            // The buffer length caps how many colliders one query returns; any extra colliders in
            // range are not reported.
            _targets = new Collider2D[_targetNumber];
        }

        public override void Begin()
        {
            base.Begin();
            if (_period == 0)
            {
                Apply();
                IsCompleted = true;
            }
            else
            {
                _timer = 0;
            }
        }

        

        

        public override void Run()
        {
            base.Run();
            if (_period > 0)
            {
                _timer += Time.deltaTime;
                if (_timer >= _period)
                {
                    Apply();
                    // The timer restarts at zero rather than subtracting the period, so overshoot
                    // is dropped: with period 1 and timer 1.03, the next application waits a full
                    // second again.
                    _timer = 0;
                }
            }
        }

        private void Apply()
        {
            var count = Physics2D.OverlapCircleNonAlloc(transform.position, _hitRadius, _targets, _targetLayerMask);
            if (count > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    var target = _targets[i];
                    if (target != null)
                    {
                        var statusEngine = target.GetComponent<StatusEngine>();
                        if (statusEngine != null)
                        {
                            statusEngine.AddStatuses(this.gameObject, GetInstanceID(), _statuses);
                        }
                    }
                }
            }
        }

    }
}
