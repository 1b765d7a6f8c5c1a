/*
 * A passive skill that, on each cast, adds its Chance to the forced-success chance of both
 * LuckyCoin and PoorJoker and then ends at once. Because it adds rather than assigns, repeated
 * casts accumulate.
 */
using UnityEngine;

namespace Framework.Skill
{
    public class LuckStealer : PassiveSkill
    {
        [SerializeField]
        float _chance;
        [SerializeField]
        LuckyCoin _luckyCoin;
        [SerializeField]
        PoorJoker _poorJoker;
        public float Chance
        {
            get
            {
                return _chance;
            }
            set
            {
                _chance = value;
            }
        }

        protected override void OnCasting()
        {
            base.OnCasting();
            _luckyCoin.ForceSuccessChance += Chance;
            _poorJoker.ForceSuccessChance += Chance;
            IsExecuting = false;
        }
    }
}
