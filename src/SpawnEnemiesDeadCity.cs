using TelraNor.EventSystem;
using UnityEngine;

/// <summary>
/// The Dead City spawner: the roster of the furthest easy stage cleared (the first before any)
/// comes in rounds in one arena until the countdown ends, plus the elite that DeadCityGamePlay
/// calls in when 40 seconds are left.
/// </summary>
public class SpawnEnemiesDeadCity : SpawnEnemiesTest
{
    void Awake()
    {
        GameManager.stage = Mathf.Max(0, GameManager.key_stageEasy - 1);
    }

    protected override void EnemyDeath(EventParam param)
    {
        NextRound(param);
    }

    /// <summary>
    /// Dead City's monster levels follow the player's pick on its own screen.
    /// </summary>
    protected override int Difficulty
    {
        get { return GameManager.key_EasyHardHelllDeadCity; }
    }

    /// <summary>
    /// Spawns the elite of the stage's map (id 50 + map, as the story's) at the roster's levels.
    /// </summary>
    public void SpawnElite()
    {
        InstanceChild(50 + (int)GameManager.stage / 12, MonsterlevelAP, MonsterlevelHP, MonsterlevelArmor);
    }
}
