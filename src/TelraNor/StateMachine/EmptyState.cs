using UnityEngine;

namespace TelraNor.StateMachine
{
    /// <summary>
    /// Does nothing, so while it is current only the brain's transitions drive the machine.
    /// MachineBehaviour adds one when its object has none.
    /// </summary>
    [DisallowMultipleComponent]
    public class EmptyState : State
    {
    }
}
