/*
 * Serializable data holders: TopRank wraps an array of user records, each DataUserChaoGate stores
 * one user's values set in a single constructor call, and FormationChaoGate holds two int arrays.
 * There is no logic beyond field assignment.
 */
using System;

[Serializable]
public class TopRank
{
    public DataUserChaoGate[] topRank;
}

[Serializable]
public class DataUserChaoGate
{
    public string userID;
    public string userName;
    public int goldKey;
    public int rankReward;
    public int isReward;
    public int isRefresh;
    public int roundClear;
    public int timeClear;
    public string formation;
    public string country;    
    public string timeZone;
    public int isBlock;

    /// <summary>
    /// Arguments are stored as given, with no checks, so null strings stay null and the argument
    /// order must match the parameter list exactly.
    /// </summary>
    public DataUserChaoGate(string userID, string userName, int goldKey, int rankReward, int isReward,
        int isRefresh, int roundClear, int timeClear, string formation, string country, string timeZone, int isBlock)
    {
        this.userID = userID;
        this.userName = userName;
        this.goldKey = goldKey;
        this.rankReward = rankReward;
        this.isReward = isReward;
        this.isRefresh = isRefresh;
        this.roundClear = roundClear;
        this.timeClear = timeClear;
        this.formation = formation;
        this.country = country;
        this.timeZone = timeZone;
        this.isBlock = isBlock;
    }
}
    
[Serializable]
public class FormationChaoGate
{
    /// <summary>
    /// The constructor overwrites these length-3 defaults with the caller's arrays, so the stored
    /// lengths are whatever the caller passes.
    /// </summary>
    public int[] heroesBattle = new int[3];
    public int[] levelHeroesBattle = new int[3];

    public FormationChaoGate(int[] heroesBattle, int[] levelHeroesBattle)
    {
        // These store references to the caller's arrays, so later changes to those arrays show up
        // here.
        this.heroesBattle = heroesBattle;
        this.levelHeroesBattle = levelHeroesBattle;
    }
}
