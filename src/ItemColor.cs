/// <summary>
/// Item colours; 0 is the white colour.
/// </summary>
public enum ItemColor
{
    Blue = 1,
    Gold = 2
}
