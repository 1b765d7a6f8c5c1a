/// <summary>
/// A row of the stage spawn table. The Monsterlevel values are the enemy level and its attack,
/// hp and armor levels on each difficulty. MonsterSpawn lists the stage's enemies as
/// "id_count,id_count"; NumberSpawnWave1 to 3 give the enemies of each wave, split on '_'.
/// </summary>
public class SpawnEnemiesStg
{
    /// <summary>
    /// Takes the columns in table order and stores each argument unchanged in the property of the
    /// same name, with no checks. All twelve level arguments are ints, so two swapped arguments
    /// still compile but mix up difficulties or stats.
    /// </summary>
    public SpawnEnemiesStg(int id, int Monsterlevel, int MonsterlevelAP, int MonsterlevelHP, int MonsterlevelArmor, int MonsterlevelHard, int MonsterlevelAPHard, int MonsterlevelHPHard, int MonsterlevelArmorHard, int MonsterlevelHell, int MonsterlevelAPHell, int MonsterlevelHPHell, int MonsterlevelArmorHell, string MonsterSpawn, int NumberWave, string NumberSpawnWave1, string NumberSpawnWave2, string NumberSpawnWave3)
    {
        this.id = id;
        this.Monsterlevel = Monsterlevel;
        this.MonsterlevelAP = MonsterlevelAP;
        this.MonsterlevelHP = MonsterlevelHP;
        this.MonsterlevelArmor = MonsterlevelArmor;
        this.MonsterlevelHard = MonsterlevelHard;
        this.MonsterlevelAPHard = MonsterlevelAPHard;
        this.MonsterlevelHPHard = MonsterlevelHPHard;
        this.MonsterlevelArmorHard = MonsterlevelArmorHard;
        this.MonsterlevelHell = MonsterlevelHell;
        this.MonsterlevelAPHell = MonsterlevelAPHell;
        this.MonsterlevelHPHell = MonsterlevelHPHell;
        this.MonsterlevelArmorHell = MonsterlevelArmorHell;
        this.MonsterSpawn = MonsterSpawn;
        this.NumberWave = NumberWave;
        this.NumberSpawnWave1 = NumberSpawnWave1;
        this.NumberSpawnWave2 = NumberSpawnWave2;
        this.NumberSpawnWave3 = NumberSpawnWave3;
    }

    public int id { get; set; }

    /// <summary>
    /// The plain difficulty group holds the enemy level, then its attack, hp and armor levels. The
    /// Hard and Hell groups below repeat this four-field layout.
    /// </summary>
    public int Monsterlevel { get; set; }
    public int MonsterlevelAP { get; set; }
    public int MonsterlevelHP { get; set; }
    public int MonsterlevelArmor { get; set; }

    public int MonsterlevelHard { get; set; }
    public int MonsterlevelAPHard { get; set; }
    public int MonsterlevelHPHard { get; set; }
    public int MonsterlevelArmorHard { get; set; }

    public int MonsterlevelHell { get; set; }
    public int MonsterlevelAPHell { get; set; }
    public int MonsterlevelHPHell { get; set; }
    public int MonsterlevelArmorHell { get; set; }

    /// <summary>
    /// This class keeps the spawn text raw and never splits it, so any format mistake only shows up
    /// where the text is read.
    /// </summary>
    public string MonsterSpawn { get; set; }
    public int NumberWave { get; set; }
    /// <summary>
    /// There are only three wave strings, so a row can describe the enemies of at most three waves,
    /// whatever NumberWave holds.
    /// </summary>
    public string NumberSpawnWave1 { get; set; }
    public string NumberSpawnWave2 { get; set; }
    public string NumberSpawnWave3 { get; set; }
}
