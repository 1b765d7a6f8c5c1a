/// <summary>
/// A row of the enemy stat table: id, type and name, then the values of EnemiesStat.Create.
/// </summary>
public class StatEnemies
{
    /// <summary>
    /// Copies each argument to the property of the same name, in positional order; a table row must
    /// pass armour penetration after crit and dodge, unlike StatHeroes, which takes it before them.
    /// </summary>
    public StatEnemies(int id, int type, string name, int curAtk, float curHP, float curArmor, float curAtkSpeed, float curSpeed, float curCrit, float curDodge, float curArmorPene, float curTimecd, float curAntiMagic, float iAtk, float iHP, float iArmor, float iAtkSpeed, float iSpeed, float iCrit, float iDodge, float iTimecd, float iAntiMagic, float TimeAtk, float percentMove)
    {
        this.id = id;
        this.type = type;
        this.name = name;
        this.curAtk = curAtk;
        this.curHP = curHP;
        this.curArmor = curArmor;
        this.curAtkSpeed = curAtkSpeed;
        this.curSpeed = curSpeed;
        this.curCrit = curCrit;
        this.curDodge = curDodge;
        this.curArmorPene = curArmorPene;
        this.curTimecd = curTimecd;
        this.curAntiMagic = curAntiMagic;
        this.iAtk = iAtk;
        this.iHP = iHP;
        this.iArmor = iArmor;
        this.iAtkSpeed = iAtkSpeed;
        this.iSpeed = iSpeed;
        this.iCrit = iCrit;
        this.iDodge = iDodge;
        this.iTimecd = iTimecd;
        this.iAntiMagic = iAntiMagic;
        this.TimeAtk = TimeAtk;
        this.percentMove = percentMove;
    }

    /// <summary>
    /// The only identifying columns; StatHeroes has id but neither type nor name.
    /// </summary>
    public int id { get; set; }
    public int type { get; set; }
    public string name { get; set; }

    /// <summary>
    /// curAtk is the only int in the row, so an attack with a fraction needs a cast before it
    /// reaches the constructor.
    /// </summary>
    public int curAtk { get; set; }
    public float curHP { get; set; }
    public float curArmor { get; set; }
    public float curAtkSpeed { get; set; }
    public float curSpeed { get; set; }
    public float curCrit { get; set; }
    public float curDodge { get; set; }
    public float curArmorPene { get; set; }
    public float curTimecd { get; set; }
    public float curAntiMagic { get; set; }

    /// <summary>
    /// Nine i values pair with the cur ones above, but curArmorPene has no i partner, so armour
    /// penetration comes as a single value.
    /// </summary>
    public float iAtk { get; set; }
    public float iHP { get; set; }
    public float iArmor { get; set; }
    public float iAtkSpeed { get; set; }
    public float iSpeed { get; set; }
    public float iCrit { get; set; }
    public float iDodge { get; set; }
    public float iTimecd { get; set; }
    public float iAntiMagic { get; set; }

    /// <summary>
    /// These two have no cur or i prefix and no counterpart in StatHeroes.
    /// </summary>
    public float TimeAtk { get; set; }
    public float percentMove { get; set; }
}
