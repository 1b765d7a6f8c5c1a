/*
 * When a trigger collider enters whose GameObject is in `_mask` and whose tag equals `_tag`, this
 * sets the death state's animation name, zeroes the actor's health and broadcasts "wghd" with the
 * instance id and transform. It does not change the actor's state itself.
 */
using TelraNor.EventSystem;
using TelraNor.Extensions;
using TelraNor.Inspector;
using UnityEngine;

namespace Framework.Character
{
    [RequireComponent(typeof(ActorDeathState))]
    public class ActorDieOnCollide : MonoBehaviour
    {
        [SerializeField]
        private string _deathAnimation;

        [SerializeField]
        private LayerMask _mask;

        [SerializeField]
        [Tag]
        // ReSharper disable once StyleCop.SA1650
        private string _tag;

        private Actor _actor;

        private void Awake()
        {
            _actor = GetComponent<Actor>();
        }

        private void OnTriggerEnter2D(Collider2D collider)
        {
            // Both conditions must hold. A collider that matches only the layer or only the tag is
            // ignored.
            if (!_mask.Contains(collider.gameObject) || !collider.CompareTag(_tag))
            {
                return;
            }
            _actor.GetState<ActorDeathState>().AnimationName = _deathAnimation;
            _actor.Health.CurrentHealth = 0f;
            Messenger.Broadcast("wghd",gameObject.GetInstanceID(),gameObject.transform);
        }
    }
}
