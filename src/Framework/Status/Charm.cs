/*
 * Moves the parent actor onto another team for as long as the status lasts, then puts it back.
 * StartStatus saves the actor's layer, enemy mask, team id and player-input state, then applies
 * the serialized values. Execute applies the new layer, mask and team again on every call and
 * keeps input off, so anything changed elsewhere in between is overwritten. End writes the saved
 * values back. If StartStatus found no Actor, End does nothing.
 */
using TelraNor.Inspector;
using Framework.Character;
using TelraNor.Util;
using UnityEngine;

namespace Framework.Status
{
    public class Charm : BaseStatus
    {
        /// <summary>
        /// A single layer index, not a mask, because it is assigned directly to gameObject.layer.
        /// </summary>
        [SerializeField, Layer]
        private int _newLayer;

        [SerializeField]
        private LayerMask _newEnemyMask;

        [SerializeField]
        private int _newTeamId;

        private int _originalLayer;
        private LayerMask _originalEnemyMask;
        private int _originalTeamId;
        private Actor _actor;
        private bool _playerInputActive;

        public override void StartStatus()
        {
            base.StartStatus();

            _actor = GetComponentInParent<Actor>();

            if (_actor != null)
            {
                if (_actor.PlayerInput != null)
                {
                    // Input state is saved before it is turned off, so End can restore what was
                    // there before instead of forcing input on.
                    _playerInputActive = _actor.PlayerInput.Active;
                    _actor.PlayerInput.Active = false;
                }

                _originalEnemyMask = _actor.EnemyLayerMask;
                _originalLayer = _actor.gameObject.layer;
                _originalTeamId = _actor.TeamId;

                // The collider is turned off across the swap and back on only after the new layer,
                // mask and team are all set.
                _actor.ActorCollider.enabled = false;

                // Target lists are rebuilt from the global registry: the new team becomes allies
                // and the former team becomes enemies. This reads _originalTeamId, so it must come
                // after the line that saves it.
                _actor.TargetFinder.InSightAllies = GlobalTargetFinder.Instance.GetTeamActors(_newTeamId);
                _actor.TargetFinder.InSightEnemy = GlobalTargetFinder.Instance.GetTeamActors(_originalTeamId);
                _actor.gameObject.layer = _newLayer;
                _actor.EnemyLayerMask = _newEnemyMask;
                _actor.TeamId = _newTeamId;
                
                _actor.ActorCollider.enabled = true;
            }
        }

        public override void Execute()
        {
            base.Execute();

            if (_actor != null)
            {
                if (_actor.PlayerInput != null)
                {
                    _actor.PlayerInput.Active = false;
                }

                _actor.gameObject.layer = _newLayer;
                _actor.EnemyLayerMask = _newEnemyMask;
                _actor.TeamId = _newTeamId;
            }
        }

        protected override void End()
        {
            base.End();

            if (_actor != null)
            {
                if (_actor.PlayerInput != null)
                {
                    _actor.PlayerInput.Active = _playerInputActive;
                }

                // Mirror of StartStatus: allies go back to the original team and the charming team
                // becomes the enemy again.
                _actor.ActorCollider.enabled = false;

                _actor.TargetFinder.InSightAllies = GlobalTargetFinder.Instance.GetTeamActors(_originalTeamId);
                _actor.TargetFinder.InSightEnemy = GlobalTargetFinder.Instance.GetTeamActors(_newTeamId);
                _actor.gameObject.layer = _originalLayer;
                _actor.EnemyLayerMask = _originalEnemyMask;
                _actor.TeamId = _originalTeamId;
                
                _actor.ActorCollider.enabled = true;
            }
        }
    }
}
