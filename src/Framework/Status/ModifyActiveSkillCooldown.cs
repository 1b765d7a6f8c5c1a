/*
 * Applies one cooldown modifier to the parent actor's skills with ids 0, 1 and 2 for as long as
 * the status lasts. Awake sets this status as the modifier's source, which lets End remove it from
 * those same three skills by source.
 */
using TelraNor.Attributes;
using TelraNor.EventSystem;
using Framework.Attributes;
using Framework.Character;
using UnityEngine;

namespace Framework.Status
{
    public class ModifyActiveSkillCooldown : BaseStatus
    {
        [SerializeField]
        private AttributeModifier _mod;
        
        private Actor _actor;

        protected override void Awake()
        {
            base.Awake();

            _mod.Source = this;
        }

        public override void StartStatus()
        {
            base.StartStatus();

            _actor = GetComponentInParent<Actor>();

            if (_actor != null)
            {
                // The bound is inclusive, so i takes the values 0, 1 and 2.
                for (var i = 0; i <= 2; i++)
                {
                    _actor.SkillEngine.GetSkillById(i).AddCooldownModifier(_mod);
                }
            }
        }

        protected override void End()
        {
            base.End();

            if (_actor != null)
            {
                for (var i = 0; i <= 2; i++)
                {
                    _actor.SkillEngine.GetSkillById(i).RemoveCooldownModifierFromSource(this);
                }
            }
        }
    }
}
