/*
 * Serializable saved team with a name, four star values and four army ids; the ids default to -1
 * until Create replaces both arrays with the ones passed in.
 */
using UnityEngine;

[System.Serializable]
public class InfoTeamSave
{
    public string name;
    public int[] Star = new int[4];
    public int[] idArmy = new int[] {-1,-1,-1,-1};
    public static InfoTeamSave Create(string name,int[] Star,int[] idArmy){
        return new InfoTeamSave(){
            name = name,
            Star = Star,
            idArmy = idArmy,
        };
    }
}
