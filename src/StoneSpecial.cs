/*
 * Plays a summon stone's Spine animation. Tapping starts 'attack' once, any Spine event fired
 * during playback asks SummonController to spawn the stone and hero card, and finishing 'attack'
 * destroys the stone.
 */
using System;
using UnityEngine;
using Spine.Unity;
using Spine;

public class StoneSpecial : MonoBehaviour
{
    private SkeletonGraphic skeletonStone;

    public SummonController _SummonCon;

    private void Start()
    {
        this.skeletonStone = base.GetComponent<SkeletonGraphic>();
        this.skeletonStone.AnimationState.Complete += new Spine.AnimationState.TrackEntryDelegate(this.AnimationComplete);
        this.skeletonStone.AnimationState.Event += new Spine.AnimationState.TrackEntryEventDelegate(this.ActiveSkill);
    }

    private void AnimationComplete(TrackEntry entry)
    {
        if (entry.animation.name == "attack")
        {
            UnityEngine.Object.Destroy(base.gameObject);
        }
    }

    private void ActiveSkill(TrackEntry entry, Spine.Event e)
    {
        this._SummonCon.InstanceStoneAndCardHero();
    }

    public void OnclickMySefl()
    {
        // Requires an entry on track 0. Taps are ignored while 'attack' is playing, so it does not
        // restart.
        if (this.skeletonStone.AnimationState.GetCurrent(0).animation.name != "attack")
        {
            this.skeletonStone.AnimationState.SetAnimation(0, "attack", false);
        }
    }
}
