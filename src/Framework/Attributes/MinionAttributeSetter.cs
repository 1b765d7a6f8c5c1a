/*
 * Sets a minion's attributes from its master's: each configured name gets a base value equal to
 * the master's current value times a fraction.
 */
using UnityEngine;
using Framework.Character;
using TelraNor.Inspector;

namespace Framework.Attributes
{
    public abstract class BaseMinionAttributeSetter : MonoBehaviour
    {
        public abstract void SetAttributes(Actor minion, Actor master);
    }

    public class MinionAttributePercentage : BaseMinionAttributeSetter
    {
        [System.Serializable]
        public class MinionAttributeModifier
        {
            public Keyword ModifierName;

            /// <summary>
            /// Fraction of the master's value that the minion receives, from 0 to 1.
            /// </summary>
            [Range(0f, 1f)]
            public float Percentage;
        }

        [SerializeField] private MinionAttributeModifier[] _mods;
        public MinionAttributeModifier[] Modifiers
        {
            get
            {
                return _mods;
            }
        }

        public override void SetAttributes(Actor minion, Actor master)
        {
            if (_mods == null)
            {
                return;
            }

            foreach (MinionAttributeModifier mod in _mods)
            {
                // With a master attack of 200 and a Percentage of 0.5, the minion's base attack
                // becomes 100; a name the master lacks gives 0.
                float value = master.Attribute.GetAttributeValue(mod.ModifierName) * mod.Percentage;
                // A null minion or attribute group skips the write, but master is used without a
                // check.
                if(minion != null && minion.Attribute != null)
                {
                    minion.Attribute.SetBaseValue(mod.ModifierName, value, true);
                }
            }
        }
    }
}
