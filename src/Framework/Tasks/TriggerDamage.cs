/*
 * Skill task whose trigger collider is live only between Begin and End; while running, each
 * collider on the caster's enemy layers that enters is passed to the damage dealer with the caster
 * and the skill id.
 */
using UnityEngine;
using Framework.Damage;
using TelraNor.Extensions;
using Framework.Character;

namespace Framework.Tasks
{
    public class TriggerDamage : SkillTask
    {
        [SerializeField]
        private DamageDealer _damageDealer;
        private Collider2D _col;

        protected override void Awake()
        {
            base.Awake();
            _col = GetComponent<Collider2D>();
            // Disabled here so no hits register before the task begins.
            _col.enabled = false;
        }

        private void OnTriggerEnter2D(Collider2D collider)
        {
            if (IsRunning && ExtensionLayerMask.Contains(Caster.EnemyLayerMask, collider.gameObject))
            {
                Actor target = collider.GetComponent<Actor>();
                if (_damageDealer != null)
                {
                    _damageDealer.DealDamage(Caster, target, Skill.Id);
                }
            }
        }

        public override void Begin()
        {
            base.Begin();
            _col.enabled = true;
        }

        public override void End()
        {
            base.End();
            _col.enabled = false;
        }
    }
}
