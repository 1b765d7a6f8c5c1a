/// <summary>
/// Two kinds of gold in declaration order, so SmallGold is 0 and BigGold is 1.
/// </summary>
public enum MoneyGold
{
    SmallGold,
    BigGold
}
