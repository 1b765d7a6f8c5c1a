/// <summary>
/// Item colours; 2 is red (two sub stats).
/// </summary>
public enum ItemColor
{
    Blue = 0,
    Gold = 1
}
