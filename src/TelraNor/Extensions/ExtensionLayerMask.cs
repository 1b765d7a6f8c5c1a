/*
 * Treats a LayerMask as a bit set indexed by layer number: Contains tests bit gameObject.layer,
 * and AddLayer sets that bit in place through ref.
 */
using UnityEngine;

namespace TelraNor.Extensions
{
    public static class ExtensionLayerMask
    {
        public static bool Contains(this LayerMask mask, GameObject gameObject)
        {
            return (mask.value & (1 << gameObject.layer)) != 0;
        }

        public static void AddLayer(this ref LayerMask mask, int layer)
        {
            mask.value |= 1 << layer;
        }
    }
}
