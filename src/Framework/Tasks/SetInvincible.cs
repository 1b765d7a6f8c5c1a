/*
 * Sets the caster's invincible flag to the configured value both when the task begins and when it
 * is interrupted, marking the task complete in either case.
 */
using Framework.Character;
using Framework.Skill;
using TelraNor.EventSystem;
using TelraNor.Extensions;
using TelraNor.Inspector;
using TelraNor.Util;
using Spine;
using UnityEngine;
using UnityEngine.Events;

namespace Framework.Tasks
{
    public class SetInvincible : SkillTask
    {
        [SerializeField]
        private bool _invincible;

        public override void Begin()
        {
            base.Begin();
            Caster.Health.Invincible = _invincible;
            IsCompleted = true;
        }
        public override void Interrupt()
        {
            base.Interrupt();
            Caster.Health.Invincible = _invincible;
            IsCompleted = true;
        }
    }
}
