/// <summary>
/// Comment ids posted to the game server.
/// </summary>
[System.Serializable]
public class DataLikeComment
{
    public int[] ids;

    public DataLikeComment(int[] ids)
    {
        this.ids = ids;
    }
}
