/*
 * Passive that, when cast, attaches one configured damage effect to every listed DamageDealer and
 * then ends execution at once. No removal of the effect happens here.
 */
using Framework.Skill;
using UnityEngine;
using Framework.Damage;


namespace Framework.Skill
{
    public class DamageEffectPassive : PassiveSkill
    {
        [SerializeField]
        private DamageDealer[] _damageDealers;
        [SerializeField]
        private BaseDamageEffect _damageEffect;

        
        protected override void OnCasting() {
            base.OnCasting();
            
            for (int i = 0; i < _damageDealers.Length; i++)
            {
                _damageDealers[i].AddEffect(_damageEffect);
            }

            IsExecuting = false;
        }
    }
}
