/*
 * Abstract base for damage effects: a MonoBehaviour with a 0..1 Chance that defaults to 1 and an
 * Apply hook each subclass implements for an attacker and defender pair. Each subclass decides
 * whether to roll Chance at all.
 */
using Framework.Character;
using UnityEngine;


namespace Framework.Damage
{
    public abstract class BaseDamageEffect : MonoBehaviour
    {
        [SerializeField]
        [Range(0f, 1f)]
        private float _chance = 1f;
        

        public float Chance {
            get { return _chance; }
            set { _chance = value; }
        }
        
        public abstract void Apply(Actor attacker, Actor defender);


    }
}
