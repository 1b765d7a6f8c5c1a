/// <summary>
/// The player's state of one mission. typeMission is 0 for a system mission and 1 for a daily
/// one; receive is EM_Mission.NotReceive or Receive.
/// </summary>
[System.Serializable]
public class MissionMain
{
    public int idMission;
    public int typeMission;
    public int starMission;
    public int progress;
    public int receive;
}
