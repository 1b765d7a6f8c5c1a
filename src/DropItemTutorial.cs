/// <summary>
/// Values of GameManager.countDropItem at which the tutorial battles drop a blue item.
/// </summary>
public enum DropItemTutorial
{
    FirstTimeDropBlue = 0,
    SecondTimeDropBlue = 1
}
