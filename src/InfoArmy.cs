/*
 * Plain property bag for one army unit's ids, class, star, time, cost, level, name and combat
 * stats; it does not compute or check any value.
 */
using UnityEngine;

public class InfoArmy
{
    public int id { set; get; }
    public int idArmy { set; get; }
    public int idClass { set; get; }
    public int star { set; get; }
    public float time { set; get; }
    public int cost { set; get; }

    public int level { set; get; }
    public string name { set; get; }
    public int attack { set; get; }
    public int defence { set; get; }
    public float hp { set; get; }
    public int speed { set; get; }
}
