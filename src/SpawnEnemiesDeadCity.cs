using UnityEngine;

/// <summary>
/// The Dead City spawner: the story spawner plus the elite that DeadCityGamePlay calls in when
/// 40 seconds are left.
/// </summary>
public class SpawnEnemiesDeadCity : SpawnEnemiesTest
{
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
