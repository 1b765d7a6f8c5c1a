/*
 * Declares an empty asset type, an empty class, and a serialized pair of a keyword and an array of
 * float values.
 */
using UnityEngine;

namespace Framework.Upgrade
{
    public class ActorUpgradeData : ScriptableObject {}

    public class UpgradeData
    {

    }

    public class UpgradeKeyValue
    {
        [SerializeField]
        private TelraNor.Inspector.Keyword _key;
        [SerializeField]
        private float[] _upgrades;
    }
}
