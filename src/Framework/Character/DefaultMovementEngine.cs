/*
 * A movement engine that never moves: MoveTo and MoveDirection return false, IsStuck returns
 * false, and Unstuck does nothing.
 */
using UnityEngine;

namespace Framework.Character {
    public class DefaultMovementEngine : BaseMovementEngine {
        public override bool IsStuck() {
            return false;
        }

        public override bool MoveDirection(Vector3 direction, float speed) {
            return false;
        }

        public override bool MoveTo(Vector3 position, float speed) {
            return false;
        }

        public override void Unstuck() {

        }
    }
}
