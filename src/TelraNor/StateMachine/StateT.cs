namespace TelraNor.StateMachine
{
    /// <summary>
    /// A state of one machine type; machine is that machine, found on the same object.
    /// </summary>
    public abstract class State<T> : State where T : MachineBehaviour
    {
        protected T machine;

        protected virtual void Awake()
        {
            machine = GetComponent<T>();
        }
    }
}
