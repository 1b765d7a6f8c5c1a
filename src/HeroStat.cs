using UnityEngine;
/// <summary>
/// Serializable hero stats hold base values, cur values and i-prefixed values side by side. Create
/// copies each argument into its field without checking it.
/// </summary>
[System.Serializable]
public class HeroStat
{
    public int id;
    public int attack;
    public float hp, armor, atkSpeed, speed, armorPene, crit, dodge, timecd, antiMagic;
    public int curAtk;
    public float curHP;
    public float curArmor;
    public float curAtkSpeed, curSpeed;
    public float curArmorPene, curCrit, curDodge;
    public float curTimecd;
    public float curAntiMagic;
    public float curEnergy;
    public int recoverHP;
    public float iAtk;
    /// <summary>
    /// The i fields, including iEnergy, are set by Create but are not listed in its summary below.
    /// </summary>
    public float iHP, iArmor, iAtkSpeed, iSpeed, iCrit, iDodge, iTimecd, iAntiMagic, iEnergy;
    /// <summary>
    /// Create the specified id, attack, hp, armor, atkSpeed, speed, armorPene, crit, dodge, timecd, antiMagic, curAtk, curHP, curArmor, curAtkSpeed, curSpeed, curArmorPene, curCrit, curDodge, curTimecd, curAntiMagic, curEnergy and recoverHP.
    /// </summary>
    /// <param name="id">Identifier.</param>
    /// <param name="attack">Attack.</param>
    /// <param name="hp">Hp.</param>
    /// <param name="armor">Armor.</param>
    /// <param name="atkSpeed">Atk speed.</param>
    /// <param name="speed">Speed.</param>
    /// <param name="armorPene">Armor pene.</param>
    /// <param name="crit">Crit.</param>
    /// <param name="dodge">Dodge.</param>
    /// <param name="timecd">Timecd.</param>
    /// <param name="antiMagic">Anti magic.</param>
    /// <param name="curAtk">Current atk.</param>
    /// <param name="curHP">Current H.</param>
    /// <param name="curArmor">Current armor.</param>
    /// <param name="curAtkSpeed">Current atk speed.</param>
    /// <param name="curSpeed">Current speed.</param>
    /// <param name="curArmorPene">Current armor pene.</param>
    /// <param name="curCrit">Current crit.</param>
    /// <param name="curDodge">Current dodge.</param>
    /// <param name="curTimecd">Current timecd.</param>
    /// <param name="curAntiMagic">Current anti magic.</param>
    /// <param name="curEnergy">Current energy.</param>
    /// <param name="recoverHP">Recover H.</param>
    public static HeroStat Create(int id, int attack, float hp, float armor, float atkSpeed, float speed, float armorPene, float crit, float dodge, float timecd, float antiMagic, int curAtk, float curHP, float curArmor, float curAtkSpeed, float curSpeed, float curArmorPene, float curCrit, float curDodge, float curTimecd, float curAntiMagic, float curEnergy, int recoverHP, float iAtk, float iHP, float iArmor, float iAtkSpeed, float iSpeed, float iCrit, float iDodge, float iTimecd, float iAntiMagic, float iEnergy)
    {

        // Each argument maps to the field of the same name; lvlSk-style arrays are not involved
        // here.
        return new HeroStat()
        {
            id = id,
            attack = attack,
            hp = hp,
            armor = armor,
            atkSpeed = atkSpeed,
            speed = speed,
            armorPene = armorPene,
            crit = crit,
            dodge = dodge,
            timecd = timecd,
            antiMagic = antiMagic,
            curAtk = curAtk,
            curHP = curHP,
            curArmor = curArmor,
            curAtkSpeed = curAtkSpeed,
            curSpeed = curSpeed,
            curArmorPene = curArmorPene,
            curCrit = curCrit,
            curDodge = curDodge,
            curTimecd = curTimecd,
            curAntiMagic = curAntiMagic,
            curEnergy = curEnergy,
            recoverHP = recoverHP,

            iAtk = iAtk,
            iHP = iHP,
            iArmor = iArmor,
            iAtkSpeed = iAtkSpeed,
            iSpeed = iSpeed,
            iCrit = iCrit,
            iDodge = iDodge,
            iTimecd = iTimecd,
            iAntiMagic = iAntiMagic,
            iEnergy = iEnergy,

        };
    }

}
