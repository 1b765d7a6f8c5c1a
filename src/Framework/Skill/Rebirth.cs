/*
 * Casting defers entirely to BaseSkill and adds no behaviour of its own.
 */
using UnityEngine;

namespace Framework.Skill
{
    public class Rebirth : BaseSkill
    {
        protected override void OnCasting()
        {
            base.OnCasting();
        }
    }
}
