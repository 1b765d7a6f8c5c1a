/*
 * On Start, grants the configured actor each item id in _ids through the ItemManager singleton,
 * one AddItem call per id in array order.
 */
using TelraNor.Util;
using UnityEngine;

namespace Framework.Item
{
    public class TestRelic : MonoBehaviour
    {
        [SerializeField]
        private Framework.Character.Actor _actor;

        [SerializeField]
        private int[] _ids;

        private void Start()
        {
            for (int i = 0; i < _ids.Length; i++)
            {
                SingletonMonoBehaviour<ItemManager>.Instance.AddItem(_actor, _ids[i]);
            }
        }
    }
}
