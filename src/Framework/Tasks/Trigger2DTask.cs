/*
 * Applies status prefabs to enemies touching this object's 2D trigger while the task is active.
 * The collider fetched in Awake is disabled until Begin and again in End, so contacts only count
 * between the two. In OnTriggerStay2D, an Actor on _enemyMask that has a StatusEngine gets the
 * statuses only if its Y is within _diffY of this object's Y. The task then completes.
 */
using System;
using Framework.Character;
using Framework.Status;
using TelraNor.Extensions;
using TelraNor.Inspector;
using TelraNor.TaskManagement;
using UnityEngine;

namespace Framework.Tasks
{
    public class Trigger2DTask : Task
    {
        [SerializeField]
        private LayerMask _enemyMask;

        [SerializeField]
        private GameObject[] _statuses;

        private Collider2D _collider;

        [SerializeField]
        private float _diffY = 0.2f;

        protected override void Awake()
        {
            base.Awake();
            _collider = GetComponent<Collider2D>();
            _collider.enabled = false;
        }

        public override void Begin()
        {
            base.Begin();
            _collider.enabled = true;
        }

        public override void End()
        {
            base.End();
            _collider.enabled = false;
        }

        private void OnTriggerStay2D(Collider2D collider)
        {
            if (_enemyMask.Contains(collider.gameObject))
            {
                var actor = collider.GetComponent<Actor>();
                if (actor != null && actor.StatusEngine != null)
                {
                    var diffY = Mathf.Abs(actor.CachedTransform.position.y - transform.position.y);
                    // This is a vertical band check: with _diffY 0.2, an actor 0.3 above or below
                    // is ignored even while it overlaps.
                    if (diffY <= _diffY)
                    {
                        actor.StatusEngine.AddStatuses(gameObject, GetInstanceID(), _statuses);
                        IsCompleted = true;
                    }
                }
            }
        }
    }
}
