namespace Framework.PathFinding
{
    /// <summary>
    /// The path-finding layer an agent moves on; each GridContainer serves some layers.
    /// </summary>
    public enum AgentLayer
    {
        GROUND,
        AIR
    }
}
