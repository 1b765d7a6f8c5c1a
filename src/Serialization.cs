/*
 * Plain data containers marked Serializable so Unity's serializer can fill them. Each wrapper
 * holds an array of per-entry records for stages, bonuses or cups.
 */
using System;
using UnityEngine;

[System.Serializable]
public class InfoAllStage
{
    public InfoPerStage[] Info;
}

[System.Serializable]
public class InfoPerStage
{
    public int id;
    public int expEnemy;
    public int energy;
}
[System.Serializable]
public class BonusData
{
    public BonusInfo[] bonus;
}

[System.Serializable]
public class BonusInfo
{
    public int gold;
    public int soul;
}

[System.Serializable]
public class CupData
{
    public CupInfo[] cup;
}

[System.Serializable]
public class CupInfo
{
    public int id;
    public int type;
    public int value;
}
