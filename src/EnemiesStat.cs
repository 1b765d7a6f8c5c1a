/*
 * Holds one enemy type's stats: the cur fields are its starting values, the i fields are a second
 * set from the same table row, and TimeAtk and percentMove complete the record. CSVReader's Awake
 * builds one per enemy row through Create.
 */
using UnityEngine;

public class EnemiesStat : MonoBehaviour
{
    public int id;
    public int curAtk;
    public float curHP;
    public float curArmor;
    public float curAtkSpeed, curSpeed;
    public float curCrit, curDodge, curArmorPene;
    public float curTimecd;
    public float curAntiMagic;

    public float iAtk;
    public float iHP, iArmor, iAtkSpeed, iSpeed, iCrit, iDodge, iTimecd, iAntiMagic;
    public float TimeAtk;
    public float percentMove;

    /// <summary>
    /// Copies each argument unchanged into the field of the same name and neither validates nor
    /// derives any value, so any range check has to happen in the caller.
    /// </summary>
    public static EnemiesStat Create(int id, int curAtk, float curHP, float curArmor, float curAtkSpeed, float curSpeed, float curCrit, float curDodge, float curArmorPene, float curTimecd, float curAntiMagic, float iAtk, float iHP, float iArmor, float iAtkSpeed, float iSpeed, float iCrit, float iDodge, float iTimecd, float iAntiMagic, float TimeAtk, float percentMove)
    {

        return new EnemiesStat()
        {
            id = id,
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

            iAtk = iAtk,
            iHP = iHP,
            iArmor = iArmor,
            iAtkSpeed = iAtkSpeed,
            iSpeed = iSpeed,
            iCrit = iCrit,
            iDodge = iDodge,
            iTimecd = iTimecd,
            iAntiMagic = iAntiMagic,
            TimeAtk = TimeAtk,
            percentMove = percentMove,

        };
    }
}
