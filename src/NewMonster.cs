using Spine.Unity;
using UnityEngine;

/// <summary>
/// Shown in battle the first time a monster appears; the battle stays paused until it closes.
/// </summary>
public class NewMonster : MonoBehaviour
{
    public int idSkeleton;
    public SkeletonGraphic skeletonGraphic;

    private void Start()
    {
        skeletonGraphic.skeletonDataAsset = Resources.Load<SkeletonDataAsset>("EnemySkeleton/" + idSkeleton);
        skeletonGraphic.Initialize(true);
    }

    public void OnclickClose()
    {
        Time.timeScale = 1f;
        Destroy(gameObject);
    }
}
