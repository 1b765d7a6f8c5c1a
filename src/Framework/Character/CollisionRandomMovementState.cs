/*
 * Random movement that reacts to trigger contacts. A collider must pass the layer mask and, when
 * _usingTag is set, the tag check. It then takes the damage dealer's hit if it carries an Actor,
 * and the owner switches to ActorFaintState.
 */
using UnityEngine;
using TelraNor.Extensions;
using TelraNor.Inspector;

namespace Framework.Character
{
    public class CollisionRandomMovementState : ActorRandomMovement
    {
        [SerializeField]
        private LayerMask _targetMask;

        [SerializeField]
        private bool _usingTag;
        [SerializeField]
        [HideConditional("_usingTag", true)]
        private string _tag;

        [SerializeField]
        private Damage.DamageDealer _damageDealer;

        public override void TriggerEnterEvent2D(Collider2D collider)
        {
            base.TriggerEnterEvent2D(collider);
            if (!_targetMask.Contains(collider.gameObject))
            {
                return;
            }

            if (_usingTag && !collider.CompareTag(_tag))
            {
                return;
            }

            if (_damageDealer != null)
            {
                Actor actor = collider.GetComponent<Actor>();
                if (actor != null)
                {
                    _damageDealer.DealDamage(machine, actor, -999);
                }
            }

            // The faint happens for any matching collider, even one without an Actor or when no
            // damage dealer is set.
            machine.ChangeState<ActorFaintState>();
        }
    }
}
