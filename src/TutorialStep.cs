/// <summary>
/// GameManager.Tutorial steps of the tutorial battles.
/// </summary>
public static class TutorialStep
{
    public const int Step0_Start = 0;
    public const int Step3_Click2 = 1;
    public const int Step16_Finish = 5;
}
