/*
 * Serializable record for one mission row. CSVReader builds it from the eight mission columns in
 * constructor order, and Awake filters on type and star to fill the main and daily mission lists.
 */
using System;
using UnityEngine;

[System.Serializable]
public class DataMission
{
    public DataMission(int id, int star, int type, int type2, int idBonus, int bonus, int maxProgress, string nameIcon)
    {
        this.id = id;
        this.star = star;
        this.type = type;
        this.type2 = type2;
        this.idbonus = idBonus;
        this.bonus = bonus;
        this.maxprogress = maxProgress;
        this.nameicon = nameIcon;
    }
    public int id { get; set;}
    public int star { get; set;}
    public int type { get; set; }
    public int type2 { get; set; }
    public int idbonus { get; set; }
    public int bonus { get; set; }
    public int maxprogress { get; set; }
    public string nameicon { get; set; }
}
