namespace Framework.Status
{
    /// <summary>
    /// Marks what a status does to its host, so callers can ask for a kind of status without
    /// knowing its type.
    /// </summary>
    public enum StatusTag
    {
        CC,
        BLOCK_MOVEMENT
    }
}
