/*
 * Plays a hero's Spine animations on a UI skeleton and returns it to a looping "idle" whenever a
 * track-0 animation completes. The completion handler is attached in Start when type is 0, on each
 * enable when type is 1, or by ListenEvent, and it is detached on disable. SetAnimation steps
 * through attack1, skill1 (skill1b for idHr 6), skill2 and skill3 on successive calls.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
public class AnimHeroPicked : MonoBehaviour
{
    public SkeletonGraphic skeletonGraphic;
    public int type, idHr;
    int count;

    void Start()
    {
        if (type == 0)
        {
            skeletonGraphic.AnimationState.Complete += AnimationComplete;
        }
    }

    void OnEnable()
    {
        if (type == 1)
        {
            skeletonGraphic.AnimationState.Complete += AnimationComplete;
        }
    }
    void OnDisable()
    {
        if (skeletonGraphic.AnimationState != null)
        {
            skeletonGraphic.AnimationState.Complete -= AnimationComplete;
        }
    }
    void AnimationComplete(Spine.TrackEntry entry)
    {
        SetAnim("idle", true);
    }

    public void SetAnim(string name, bool loop)
    {

        // Skips the call when the requested name already plays on track 0, so the completion
        // handler firing at the end of each looping "idle" cycle does not restart it.
        if (skeletonGraphic.AnimationState.GetCurrent(0).animation.name != name)
        {
            skeletonGraphic.AnimationState.SetAnimation(0, name, loop);

        }

    }

    public void SetAnimation()
    {
        switch (count)
        {
            case 0:
                SetAnim("attack1", false);
                break;
            case 1:
                if (idHr != 6)
                {
                    SetAnim("skill1", false);
                }
                else
                {
                    SetAnim("skill1b", false);
                }
                break;
            case 2:
                SetAnim("skill2", false);

                break;
            case 3:
                SetAnim("skill3", false);

                break;
        }
        // count wraps back to 0 after 3, so the fifth call plays attack1 again.
        count++;
        if (count > 3)
        {
            count = 0;
        }
    }
    public void ListenEvent()
    {
        // ListenEvent falls back to the component on the same object when none was assigned, and
        // starts idle before subscribing.
        if (skeletonGraphic == null)
        {
            skeletonGraphic = GetComponent<SkeletonGraphic>();
        }
        skeletonGraphic.AnimationState.SetAnimation(0, "idle", true);
        skeletonGraphic.AnimationState.Complete += AnimationComplete;
    }
    public void SetAnimWin()
    {
        SetAnim("lvup", false);
    }
}
