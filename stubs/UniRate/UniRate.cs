// Stand-in for the rate-this-app plugin (UniRate): holds the rate listeners; no rating prompt is ever shown.
using System;

public class UniRate
{
    public static UniRate Instance { get; } = new UniRate();

    public event Action OnUserAttemptToRate;
}
