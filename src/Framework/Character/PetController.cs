/*
 * Makes this object follow whatever GameObject is set as Player. It moves at most _followSpeed
 * units a second toward the player's position plus _offset, with the offset's x mirrored by the
 * player's facing.
 */
using UnityEngine;

namespace Framework.Character
{
    /// <summary>
    /// Floats after the controlled hero, keeping _offset behind it on the side it faces away from.
    /// </summary>
    public class PetController : MonoBehaviour
    {
        [SerializeField]
        private Vector3 _offset = new Vector3(-1f, 1f, 0f);

        [SerializeField]
        [Range(0, 20)]
        private float _followSpeed = 3f;

        public GameObject _UIGamePlay;

        private Transform _player;
        private Actor _actor;

        public GameObject Player
        {
            set
            {
                _player = value != null ? value.transform : null;
                _actor = value != null ? value.GetComponent<Actor>() : null;
            }
        }

        private void Update()
        {
            if (_player == null)
            {
                return;
            }

            Vector3 offset = _offset;
            if (_actor != null && _actor.MovementEngine != null)
            {
                // With offset (-1, 1, 0) and a sign of -1, the pet aims 1 unit right of the player
                // and 1 unit up.
                offset.x *= _actor.MovementEngine.DirectionSign;
            }

            transform.position = Vector3.MoveTowards(transform.position, _player.position + offset, _followSpeed * Time.deltaTime);
        }
    }
}
