/*
 * Holds inspector settings for a health threshold, a damage type, a hit cap (default 3) and a
 * duration (default 5 seconds). It registers OnHit for the "hit" message, which carries the
 * attacker, target id and skill id, only while the component is enabled.
 */
using Framework.Attributes;
using Framework.Damage;
using Framework.Status;

using UnityEngine;

using TelraNor.EventSystem;

namespace Framework.Talent
{
    public class IgnoreDamageTalent : BaseTalent
    {
        [SerializeField]
        [Range(0, 1)]
        private float _healthThreshold;

        [SerializeField]
        private DamageType _damageType;

        [SerializeField]
        [Range(1, 10)]
        private int _maxHitNumber = 3;

        [SerializeField]
        [Range(0, 10)]
        private float _duration = 5f;

        private void OnEnable()
        {
            Messenger.AddListener<Character.Actor, int, int>("hit", OnHit);
        }

        private void OnDisable()
        {
            Messenger.RemoveListener<Character.Actor, int, int>("hit", OnHit);
        }

        public override void Begin()
        {
            base.Begin();
        }

        private void OnHit(Character.Actor attacker, int targetId, int skillId)
        {
            
        }
    }
}
