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
    /// Spawns one of AllElite where the story spawner places elites and counts it among the
    /// enemies.
    /// </summary>
    public void SpawnElite()
    {
        GameObject elite = PoolFactory.Spawn(AllElite[Random.Range(0, AllElite.Length)], new Vector3(5.5f, -1f, 0f), Quaternion.identity);
        GameManager.AllEnemies.Add(elite);
    }
}
