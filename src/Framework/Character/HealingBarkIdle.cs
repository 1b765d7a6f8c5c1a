/*
 * Dormant healing bark that loops its sleep animation. Each frame it switches to
 * HealingBarkTrigger when any in-sight ally other than itself stands within _triggerRadius.
 */
using TelraNor.StateMachine;
using UnityEngine;

namespace Framework.Character
{
    public class HealingBarkIdle : State<Actor>
    {
        [SerializeField] private string _sleepAnimation;
        [SerializeField, Range(1, 10)] private float _triggerRadius;

        public override void Enter()
        {
            base.Enter();
            
            machine.AnimationEngine.ChangeAnimation(_sleepAnimation, true);
        }

        public override void Execute()
        {
            base.Execute();

            foreach (var ally in machine.TargetFinder.InSightAllies)
            {
                if (ally == null || ally == machine)  { continue; }
                
                // Squared distances skip the square root. A radius of 3 triggers when the squared
                // distance is at most 9.
                var t = Vector3.SqrMagnitude(ally.CachedTransform.position - machine.CachedTransform.position);
                if (t <= _triggerRadius * _triggerRadius)
                {
                    machine.ChangeState<HealingBarkTrigger>();
                }
            }
        }

    }
}
