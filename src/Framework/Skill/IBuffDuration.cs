namespace Framework.Skill
{
    /// <summary>
    /// A skill whose buff durations can be lengthened; 0.5 makes them half as long again.
    /// </summary>
    public interface IBuffDuration
    {
        void BuffDuration(float percentage);
    }
}
