/// <summary>
/// Values of GameManager.isMS: 0 on the menus, 1 in a battle.
/// </summary>
public static class ModesSingleMulti
{
    public static class Modes
    {
        public const int SinglePlayer = 0;
    }
}
