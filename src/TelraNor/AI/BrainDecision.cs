/*
 * Abstract asset for an AI condition that answers true or false for a machine.
 */
using TelraNor.Inspector;
using TelraNor.StateMachine;
using UnityEngine;

namespace TelraNor.AI
{
    public abstract class BrainDecision : ScriptableObject
    {
        public abstract bool Decide(MachineInterface machine);
    }
}
