namespace TelraNor.StateMachine
{
    /// <summary>
    /// What a BrainDecision is asked about; decisions cast it to the concrete machine.
    /// </summary>
    public interface MachineInterface
    {
    }
}
