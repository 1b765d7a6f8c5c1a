/// <summary>
/// GameManager.Tutorial steps played on the map screen, and the first step after them.
/// </summary>
public static class KeyTutorial
{
    public const int Map = 1;
    public const int Map1 = 4;
    public const int Map2 = 5;
    public const int Map3 = 6;
    public const int Play = 7;
}
