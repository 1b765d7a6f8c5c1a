/*
 * Joystick that merges a static and a dynamic joystick: it forwards move start, move and move end
 * from either one through its own events, and hides the static joystick while the dynamic one is
 * touched.
 */
using UnityEngine;
using TelraNor.Extensions;

namespace Framework.UI
{
    public class HybirdJoystick : ETCJoystick
    {
        [SerializeField]
        private ETCJoystick _staticJoystick;
        [SerializeField]
        private ETCJoystick _dynamicJoystick;
        protected override void Awake()
        {
            base.Awake();
            // Touch down on the dynamic joystick hides the static one, and touch up shows it
            // again.
            _dynamicJoystick.OnDown.AddListener(OnDynamicTouchDown);
            _dynamicJoystick.onTouchUp.AddListener(OnDynamicTouchUp);
            _staticJoystick.onMoveStart.AddListener(OnMoveStart);
            _staticJoystick.onMove.AddListener(OnMove);
            _staticJoystick.onMoveEnd.AddListener(OnMoveEnd);
            _dynamicJoystick.onMoveStart.AddListener(OnMoveStart);
            _dynamicJoystick.onMove.AddListener(OnMove);
            _dynamicJoystick.onMoveEnd.AddListener(OnMoveEnd);
        }

        private void OnDynamicTouchDown()
        {
            _staticJoystick.gameObject.SetActive(false);
        }
        private void OnDynamicTouchUp()
        {
            _staticJoystick.gameObject.SetActive(true);
        }

        /// <summary>
        /// Listeners subscribe here once and receive input from both child joysticks.
        /// </summary>
        private void OnMoveStart() { onMoveStart.Invoke(); }
        private void OnMove(Vector2 dir) { onMove.Invoke(dir); }
        private void OnMoveEnd() { onMoveEnd.Invoke(); }
    }
}
