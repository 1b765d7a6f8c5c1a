/// <summary>
/// Mission ids raised through the "MissionSystem" event.
/// </summary>
public static class TYPE_MISIONS
{
    public const int LEVEL_UPGRADE_ITEM = 58;
}
