/*
 * Sets the caster's animation lock to the configured value when the task begins, completing at
 * once, and applies the same value again if the task is interrupted.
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
    public class SetAnimationLock : SkillTask
    {
        [SerializeField]
        private bool _lock;

        public override void Begin()
        {
            base.Begin();

            Caster.AnimationEngine.Lock = _lock;
            IsCompleted = true;
        }

        public override void Interrupt()
        {
            base.Interrupt();
            Caster.AnimationEngine.Lock = _lock;
        }
    }
}
