using Spine.Unity;
using UnityEngine;

/// <summary>
/// The animated stand under the item on the craft and enhance screens: 0 idle, 1 working.
/// </summary>
public class BgCraftAndUpgradeItem : MonoBehaviour
{
    public SkeletonGraphic skeleton;
    private readonly string[] _nameAnimation = { "idle", "active" };

    public void SetAnimation(int id)
    {
        skeleton.AnimationState.SetAnimation(0, _nameAnimation[id], id == 0);
    }
}
