/*
 * Turns the caster toward its current enemy target, either once in Begin, which then completes the
 * task, or on every Run frame.
 */
using UnityEngine;

namespace Framework.Tasks
{
    public class FacingTargetTask : SkillTask
    {
        [SerializeField] private bool _once;

        public override void Begin()
        {
            base.Begin();

            if (_once)
            {
                var target = Caster.TargetFinder.CurrentTargetEnemy;
                if (target != null)
                {
                    Caster.MovementEngine.LookAt(target.CachedTransform.position);
                }

                IsCompleted = true;
            }
        }

        public override void Run()
        {
            base.Run();

            // In this continuous mode the class never sets IsCompleted itself.
            if (!_once)
            {
                var target = Caster.TargetFinder.CurrentTargetEnemy;
                if (target != null)
                {
                    Caster.MovementEngine.LookAt(target.CachedTransform.position);
                }
            }
        }
    }
}
