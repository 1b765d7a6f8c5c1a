/*
 * Instantiates the prefab once in Awake at a fixed world position with no rotation and no parent;
 * nothing happens without a prefab.
 */
using UnityEngine;

namespace Framework.Util
{
    public class SpawnOnAwake : MonoBehaviour
    {
        [SerializeField]
        private GameObject _prefab;
        [SerializeField]
        private Vector3 _position;

        void Awake()
        {
            if (_prefab != null)
            {
                GameObject.Instantiate(_prefab, _position, Quaternion.identity);
            }
        }
    }
}
