// Stand-in for EasyTouch (HedgehogTeam.EasyTouch): the touch and swipe events and their gesture; no touches are read.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public static class EasyTouch
    {
        public enum SwipeDirection
        {
            None,
            Left,
            Right,
            Up,
            Down
        }

        public delegate void GestureHandler(Gesture gesture);

        /// <summary>
        /// Never raised here. EasyTouch raises them from touch input.
        /// </summary>
        public static event GestureHandler On_TouchStart;
        public static event GestureHandler On_TouchDown;
        public static event GestureHandler On_TouchUp;
        public static event GestureHandler On_SwipeStart;
        public static event GestureHandler On_Swipe;
        public static event GestureHandler On_SwipeEnd;
    }

    public class Gesture
    {
        public Vector2 position;
        public Vector2 swipeVector;
        public EasyTouch.SwipeDirection swipe;
        public bool isOverGui;
        public GameObject pickedUIElement;

        public float GetSwipeOrDragAngle()
        {
            return Mathf.Atan2(swipeVector.y, swipeVector.x) * Mathf.Rad2Deg;
        }
    }
}
