/// <summary>
/// The game server's answer to a user read; every field but userName holds JSON.
/// </summary>
[System.Serializable]
public class UserGetData
{
    public string userName;
    public string standardData;
    public string itemBags;
    public string heroInfo;
    public string missionSystem;
    public string missionDaily;
    public string itemRefresh;
    public string newMonster;
}
