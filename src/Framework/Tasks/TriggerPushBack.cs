/*
 * Task that enables its trigger collider only while running, knocks back actors on the chosen
 * layers that enter it, and releases their movement when they leave.
 */
using TelraNor.Extensions;
using TelraNor.TaskManagement;
using Framework.Character;
using Framework.Status;
using UnityEngine;

namespace Framework.Tasks
{
    public class TriggerPushBack : Task
    {
        [SerializeField]
        private LayerMask _enemyLayerMask;

        private Collider2D _col;
        [SerializeField]
        [Range(0, 20f)]
        private float _pushDist = 1f;

        protected override void Awake()
        {
            base.Awake();
            _col = GetComponent<Collider2D>();
            _col.enabled = false;
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            // Static game objects, and any contact while the task is not running, are ignored.
            if (!IsRunning || !ExtensionLayerMask.Contains(_enemyLayerMask, other.gameObject) || other.gameObject.isStatic)
            {
                return;
            }
            Actor actor = other.GetComponent<Actor>();
            if (actor != null)
            {
                actor.MovementEngine.BlockMovement = true;
                actor.MovementEngine.IsMoving = false;
                // Direction points from this object to the actor; if both share a position,
                // Normalize yields a zero vector and the actor stays put.
                Vector3 dir = Vector3.Normalize(actor.CachedTransform.position - transform.position);
                // Example: actor at (3,0,0), this object at (1,0,0) and a push distance of 1 give
                // (4,0,0) before clamping to the movement bound.
                Vector3 des = actor.CachedTransform.position + dir * _pushDist;
                des = actor.MovementEngine.Bound(des);
                actor.MovementEngine.ForceMoveTweening(des, 0.1f, null, true, false);
            }
        }

        void OnTriggerExit2D(Collider2D collider)
        {
            // Exit is handled even when the task is not running.
            if (!ExtensionLayerMask.Contains(_enemyLayerMask, collider.gameObject))
            {
                return;
            }
            Actor actor = collider.GetComponent<Actor>();
            if (actor != null)
            {
                // Movement stays blocked while a status with the block-movement tag still holds
                // the actor.
                if (actor.StatusEngine != null && !actor.StatusEngine.HasStatusWithTag(StatusTag.BLOCK_MOVEMENT))
                {
                    actor.MovementEngine.BlockMovement = false;
                }
                actor.BackToDefaultState();
            }
        }

        public override void Begin()
        {
            base.Begin();
            _col.enabled = true;
        }

        public override void End()
        {
            base.End();
            _col.enabled = false;
        }
    }
}
