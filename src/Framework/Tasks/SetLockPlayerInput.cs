/*
 * Sets the caster's player input lock to the configured value when the task begins and again when
 * it is interrupted. This only happens when the caster has player input and that input is active;
 * Begin completes the task either way.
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
    public class SetLockPlayerInput : SkillTask
    {
        [SerializeField]
        private bool _lock;

        public override void Begin()
        {
            base.Begin();

            if (Caster.PlayerInput != null && Caster.PlayerInput.Active)
            {
                Caster.PlayerInput.Lock = _lock;
            }

            IsCompleted = true;
        }

        public override void Interrupt()
        {
            base.Interrupt();
            if (Caster.PlayerInput != null && Caster.PlayerInput.Active)
            {
                Caster.PlayerInput.Lock = _lock;
            }
        }
    }
}
