/*
 * Sets each player's negative-status duration multiplier to the configured value (0 to 2). The new
 * value replaces any earlier value instead of combining with it.
 */
using UnityEngine;

namespace Framework.Talent
{
    public class NegativeStatusDurationTalent : BaseTalent
    {
        [SerializeField]
        [Range(0, 2)]
        private float _multiplier;

        public override void Begin()
        {
            base.Begin();
            foreach (var item in Players)
            {
                item.StatusEngine.NegativeStatusDurationMul = _multiplier;
            }
        }
    }
}
