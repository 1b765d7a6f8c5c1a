public class Data
{
    /// <summary>
    /// Summon stones; 0 is the normal stone.
    /// </summary>
    public enum TypeCard
    {
        gold = 1,
        diamond = 2
    }

    /// <summary>
    /// NotificeController.typeNotifice values.
    /// </summary>
    public enum TypeNotifice
    {
        not_gem = 13
    }
}
