/*
 * In Awake, passes each listed prefab with its size to the pool factory's warm call; a null list
 * does nothing.
 */
using TelraNor.Util;
using UnityEngine;

namespace Framework.Util
{
    public class WarmingPool : MonoBehaviour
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
