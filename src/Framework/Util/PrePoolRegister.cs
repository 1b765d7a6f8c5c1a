/*
 * Warms the pool factory with each listed prefab and size in Awake, which runs before any Start in
 * the scene; a null list does nothing.
 */
using UnityEngine;

namespace Framework.Util
{
    public class PrePoolRegister : MonoBehaviour
    {
        [SerializeField]
        private PrePoolData[] _prePoolData;

        void Awake()
        {
            if (_prePoolData != null)
            {
                foreach (PrePoolData pd in _prePoolData)
                {
                    PoolFactory.WarmPool(pd.Prefab, pd.Size);
                }
            }
        }
    } 
}
