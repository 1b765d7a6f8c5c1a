using TelraNor.EventSystem;
using UnityEngine;

/// <summary>
/// The Chaos Gate spawner: the roster of the furthest easy stage cleared (the first before any)
/// comes back round after round in one arena, with the story spawner's ready-go start and black
/// ghosts.
/// </summary>
public class SpawnEnemiesChaoGate : SpawnEnemiesTest
{
    /// <summary>
    /// Rounds cleared, shown on the clear screen; the story spawner's own wave counter stays on the
    /// first arena.
    /// </summary>
    public new int countWave;

    void Awake()
    {
        GameManager.stage = Mathf.Max(0, GameManager.key_stageEasy - 1);
    }

    protected override void EnemyDeath(EventParam param)
    {
        if (NextRound(param))
        {
            countWave++;
        }
    }
}
