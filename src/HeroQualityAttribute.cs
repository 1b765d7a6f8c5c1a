/// <summary>
/// Holds attack, armor, hp, attack speed, speed, crit and dodge values for one hero id at a given
/// quality and quality level; CSVReader builds one per row of the quality-attribute table through
/// Create.
/// </summary>
public class HeroQualityAttribute
{
    public int id;
    public int quality;
    public int levelquality;
    public float attack, armor, hp, atkSpeed, speed, crit, dodge;

    public static HeroQualityAttribute Create(int id, int quality, int levelquality, float attack, float armor, float hp, float atkSpeed, float speed, float crit, float dodge)
    {

        return new HeroQualityAttribute()
        {
            id = id,
            quality = quality,
            levelquality = levelquality,
            attack = attack,
            armor = armor,
            hp = hp,
            atkSpeed = atkSpeed,
            speed = speed,
            crit = crit,
            dodge = dodge
        };
    }
}
