/// <summary>
/// Actor team ids: the heroes are team 0, the enemies team 1.
/// </summary>
public enum E_ControlTeam
{
    team2 = 1
}
