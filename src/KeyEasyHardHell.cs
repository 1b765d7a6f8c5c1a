/// <summary>
/// Difficulty of the story stages, the values of GameManager.key_EasyHardHelll.
/// </summary>
public static class KeyEasyHardHell
{
    public const int EASY = 0;
    public const int HARD = 1;
    public const int HELL = 2;
}
