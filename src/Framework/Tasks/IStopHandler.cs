namespace Framework.Tasks
{
    /// <summary>
    /// Told when the MultiTaskSkill above it is stopped.
    /// </summary>
    public interface IStopHandler
    {
        void OnStop();
    }
}
