/// <summary>
/// An energy potion in the bag.
/// </summary>
public class PotionController
{
    public int id;
    public int type;
    public int number;
    public int posList;

    /// <summary>
    /// Returns a new potion on each call, with the four given values stored unchanged, including
    /// zero or negative ones.
    /// </summary>
    public static PotionController Create(int id, int type, int number, int posList)
    {
        return new PotionController()
        {
            id = id,
            type = type,
            number = number,
            posList = posList
        };
    }
}
