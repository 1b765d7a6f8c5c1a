namespace Framework.Damage
{
    /// <summary>
    /// How a hit is delivered: in melee reach or from range.
    /// </summary>
    public enum MethodType
    {
        MELEE,
        RANGE
    }
}
