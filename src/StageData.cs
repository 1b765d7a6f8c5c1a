/// <summary>
/// A row of the stage table.
/// </summary>
public class StageData
{
    /// <summary>
    /// Stores each argument unchanged in the property of the same name. The three energy values are
    /// kept separately, one per difficulty column.
    /// </summary>
    public StageData(int idStage, int idMap, int energy, int energyHard, int energyHell)
    {
        this.idStage = idStage;
        this.idMap = idMap;
        this.energy = energy;
        this.energyHard = energyHard;
        this.energyHell = energyHell;
    }

    public int idStage { get; set; }
    public int idMap { get; set; }
    public int energy { get; set; }
    public int energyHard { get; set; }
    public int energyHell { get; set; }
}
