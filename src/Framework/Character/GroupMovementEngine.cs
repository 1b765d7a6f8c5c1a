/*
 * Forwards IsStuck, Unstuck, MoveTo and MoveDirection to _currentEngine, while bounds, facing and
 * the Tick stuck check come from the base class on this component.
 */
using UnityEngine;

namespace Framework.Character {
    public class GroupMovementEngine : BaseMovementEngine {
        [SerializeField]
        private BaseMovementEngine[] _movementEngines;

        private BaseMovementEngine _currentEngine;

        /// <summary>
        /// Each call uses _currentEngine without a null check, so it must reference an engine
        /// before any movement call or Tick stuck check runs.
        /// </summary>
        public override bool IsStuck() {
            return _currentEngine.IsStuck();
        }

        public override bool MoveDirection(Vector3 direction, float speed) {
            return _currentEngine.MoveDirection(direction, speed);
        }

        public override bool MoveTo(Vector3 position, float speed) {
            return _currentEngine.MoveTo(position, speed);
        }

        public override void Unstuck() {
            _currentEngine.Unstuck();
        }
    }
}
