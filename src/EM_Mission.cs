/// <summary>
/// Values of MissionMain.receive.
/// </summary>
public enum EM_Mission
{
    NotReceive,
    Receive
}
