/*
 * Serializable per-hero progress record: level points, energy, quality rank and its sub-level,
 * soul count and six skill levels. Create stores the given lvlSk array itself, so later changes to
 * that array show in the record.
 */
using UnityEngine;
using System;

[System.Serializable]
public class HeroInfo
{
    public int id;
    public int pointLevel;
    public float energy;
    public int quality;//rank 
    public int levelQuality;
    public int soul;
    public int[] lvlSk = new int[6];

    public static HeroInfo Create(int id, int pointLevel, float energy, int quality, int levelQuality, int soul, int[] lvlSk)
    {

        return new HeroInfo()
        {
            id = id,
            pointLevel = pointLevel,
            energy = energy,
            quality = quality,
            levelQuality = levelQuality,
            soul = soul,
            lvlSk = lvlSk
        };
    }
}
