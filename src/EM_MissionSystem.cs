/// <summary>
/// System mission ids, which are also their indices in DataController.ListMissionSystem.
/// </summary>
public enum EM_MissionSystem
{
    KillMonsterMission = 26,
    SecondBossMission = 27,
    KillBossMission = 37,
    SingleBossMission = 38
}
