/// <summary>
/// A story stage: the hero energy it costs and its cups (JSON of CupData) on each difficulty.
/// </summary>
[System.Serializable]
public class StageInfo
{
    public int idStage;
    public int energy;
    public int energyHard;
    public int energyHell;
    public string cupData;
    public string cupDataHard;
    public string cupDataHell;
}
