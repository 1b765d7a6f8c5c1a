/// <summary>
/// How many gems or souls a white ghost drops.
/// </summary>
public enum RewardGhost
{
    Gems = 5,
    Souls = 10
}
