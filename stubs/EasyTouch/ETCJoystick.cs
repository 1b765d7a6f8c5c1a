// Stand-in for EasyTouch Controls (ETCJoystick): the joystick's events; a caller invokes them as a thumb would.
using System;
using UnityEngine;
using UnityEngine.Events;

public class ETCJoystick : MonoBehaviour
{
    [Serializable]
    public class OnMoveHandler : UnityEvent<Vector2>
    {
    }

    public UnityEvent onMoveStart = new UnityEvent();
    public OnMoveHandler onMove = new OnMoveHandler();
    public UnityEvent onMoveEnd = new UnityEvent();
    public UnityEvent onTouchUp = new UnityEvent();
    public UnityEvent OnDown = new UnityEvent();

    protected virtual void Awake()
    {
    }
}
