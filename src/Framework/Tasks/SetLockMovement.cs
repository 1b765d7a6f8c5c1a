/*
 * Sets the caster's movement-block flag to the configured value when the task begins, completing
 * at once, and applies the same value again if the task is interrupted.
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
    public class SetLockMovement : SkillTask
    {
        [SerializeField]
        private bool _lock;

        public override void Begin()
        {
            base.Begin();

            Caster.MovementEngine.BlockMovement = _lock;
            IsCompleted = true;
        }

        public override void Interrupt()
        {
            base.Interrupt();

            Caster.MovementEngine.BlockMovement = _lock;
        }
    }
}
