/*
 * Gives the renderer a sprite picked at random from the list each time the object is enabled; the
 * int Range excludes its maximum.
 */
using UnityEngine;

namespace Framework.Util
{
    public class RandomSpriteOnEnable : MonoBehaviour
    {
        [SerializeField]
        private SpriteRenderer _renderer;
        [SerializeField]
        private Sprite[] _sprites;

        void OnEnable()
        {
            if (_renderer != null)
            {
                _renderer.sprite = _sprites[Random.Range(0, _sprites.Length)];
            }
        }
    }
}
