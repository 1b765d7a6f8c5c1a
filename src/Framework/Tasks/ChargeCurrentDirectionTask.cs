/*
 * Charges the caster along the direction it faced at Begin, at _speed, until it has travelled
 * _distance, hit a bound, or MoveDirection returns false.
 */
using UnityEngine;

namespace Framework.Tasks
{
    public class ChargeCurrentDirectionTask : SkillTask
    {
        [SerializeField, Range(0, 10000)] private float _speed;
        [SerializeField, Range(0, 20)] private float _distance;

        private Vector3 _chargeDir;
        private Vector3 _startPos;

        public override void Begin()
        {
            base.Begin();

            _startPos = Caster.CachedTransform.position;
            _chargeDir = Caster.MovementEngine.CurrentDirection;
        }

        public override void Run()
        {
            base.Run();

            var result = Caster.MovementEngine.MoveDirection(_chargeDir, _speed);
            var currentDist = (Caster.CachedTransform.position - _startPos).sqrMagnitude;
            // Squared lengths are compared: _distance 5 ends the charge once the squared offset
            // reaches 25; a _distance of 0 ends it after the first Run.
            if (Caster.MovementEngine.ReachBound || currentDist >= _distance * _distance || !result)
            {
                IsCompleted = true;
            }
        }
    }
}
