/// <summary>
/// A row of the hero stat table: the level 1 values (cur) and the growth per level (i), as in
/// HeroStat.
/// </summary>
public class StatHeroes
{
    /// <summary>
    /// Copies each argument to its like-named property; order matters, as curArmorPene comes before
    /// curCrit here but after curDodge in StatEnemies, and curEnergy and iEnergy close each group.
    /// </summary>
    public StatHeroes(int id, int curAtk, float curHP, float curArmor, float curAtkSpeed, float curSpeed, float curArmorPene, float curCrit, float curDodge, float curTimecd, float curAntiMagic, float curEnergy, float iAtk, float iHP, float iArmor, float iAtkSpeed, float iSpeed, float iCrit, float iDodge, float iTimecd, float iAntiMagic, float iEnergy)
    {
        this.id = id;
        this.curAtk = curAtk;
        this.curHP = curHP;
        this.curArmor = curArmor;
        this.curAtkSpeed = curAtkSpeed;
        this.curSpeed = curSpeed;
        this.curArmorPene = curArmorPene;
        this.curCrit = curCrit;
        this.curDodge = curDodge;
        this.curTimecd = curTimecd;
        this.curAntiMagic = curAntiMagic;
        this.curEnergy = curEnergy;
        this.iAtk = iAtk;
        this.iHP = iHP;
        this.iArmor = iArmor;
        this.iAtkSpeed = iAtkSpeed;
        this.iSpeed = iSpeed;
        this.iCrit = iCrit;
        this.iDodge = iDodge;
        this.iTimecd = iTimecd;
        this.iAntiMagic = iAntiMagic;
        this.iEnergy = iEnergy;
    }

    /// <summary>
    /// Only an id identifies the row: there is no type, name, TimeAtk or percentMove as in
    /// StatEnemies.
    /// </summary>
    public int id { get; set; }

    /// <summary>
    /// curAtk is the only int; every other stat is float.
    /// </summary>
    public int curAtk { get; set; }
    public float curHP { get; set; }
    public float curArmor { get; set; }
    public float curAtkSpeed { get; set; }
    public float curSpeed { get; set; }
    public float curArmorPene { get; set; }
    public float curCrit { get; set; }
    public float curDodge { get; set; }
    public float curTimecd { get; set; }
    public float curAntiMagic { get; set; }
    /// <summary>
    /// Energy appears only in the hero table; StatEnemies has neither curEnergy nor iEnergy.
    /// </summary>
    public float curEnergy { get; set; }

    /// <summary>
    /// Ten values against eleven cur stats: each has a partner except armour penetration, which has
    /// no iArmorPene.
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
    public float iEnergy { get; set; }
}
