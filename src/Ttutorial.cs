/// <summary>
/// GameManager.Tutorial steps of the hero screen.
/// </summary>
public static class Ttutorial
{
    public const int Widgets = 3;
    public const int InfomationHero = 4;
}
