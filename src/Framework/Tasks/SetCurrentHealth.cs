/*
 * Sets the caster's current health directly to the configured value, limited to 0 to 10000 in the
 * inspector, and completes in the same call.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using Framework.Attributes;
using DG.Tweening;
using Framework.Character;
using TelraNor.Extensions;
using TelraNor.Util;

namespace Framework.Tasks
{
    public class SetCurrentHealth : SkillTask
    {
        [SerializeField]
        [Range(0, 10000)]
        private float _value;

        public override void Begin()
        {
            base.Begin();

            Caster.Health.CurrentHealth = _value;
            IsCompleted = true;
            
        }
    }
}
