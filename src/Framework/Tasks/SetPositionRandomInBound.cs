/*
 * Moves a transform to a random point inside a movement engine's MovementBound when the task
 * begins, then completes in the same call.
 */
using Framework.Character;
using Framework.Skill;
using TelraNor.EventSystem;
using TelraNor.Extensions;
using TelraNor.Inspector;
using TelraNor.TaskManagement;
using TelraNor.Util;
using Spine;
using UnityEngine;
using UnityEngine.Events;

namespace Framework.Tasks
{
    public class SetPositionRandomInBound : Task
    {
        [SerializeField]
        private BaseMovementEngine _movementEngine;

        [SerializeField]
        private Transform _transform;

        public override void Begin()
        {
            base.Begin();

            var randomPoint = MathUtils.RandomPointInBound2D(_movementEngine.MovementBound);
            // Z is forced to zero so the transform stays on the 2D plane whatever the helper
            // returns.
            randomPoint.z = 0;
            _transform.position = randomPoint;
            IsCompleted = true;
        }
    }
}
