using DG.Tweening;
using UnityEngine;

/// <summary>
/// A gold, gem or soul pickup: number is the amount it gives, and RunDoJump throws it from where
/// the enemy died to a nearby spot inside the current wave's arena.
/// </summary>
public class AllDrop : MonoBehaviour
{
    public int number;

    public void RunDoJump(Vector3 pos, int wave)
    {
        // The arena of wave w spans x = 9.2w ± 5.5 and y = -4 .. 1.5, as in SpawnEnemiesTest.
        float x = Mathf.Clamp(pos.x + Random.Range(-1.5f, 1.5f), -5.5f + 9.2f * wave, 5.5f + 9.2f * wave);
        float y = Mathf.Clamp(pos.y + Random.Range(-1f, 1f), -4f, 1.5f);
        transform.DOMove(new Vector3(x, y, y), 0.6f).SetEase(Ease.OutBounce);
    }
}
