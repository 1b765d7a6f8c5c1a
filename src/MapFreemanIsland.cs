/*
 * A MapController variant for a map that has no paper scroll. Start subscribes only the map
 * skeleton's handlers, and because it does not call the base Start, the name and raycast state are
 * left as placed and skeletonCuon is never touched.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;

public class MapFreemanIsland : MapController
{
    public override void Start()
    {
        skeletonMap.AnimationState.Complete += AnimationComplete;
        skeletonMap.AnimationState.Event += ActiveEvent;
    }
    private void AnimationComplete(TrackEntry entry)
    {
        if (entry.Animation.name != "idle" && entry.Animation.name != "idle2")
        {
            // Either a finished born or a finished unlock ends in the idle2 loop. For the focused
            // map (id 1) it also re-enables scrolling and clicking.
            if (entry.Animation.name == "born" || entry.Animation.name == "unlock")
            {
                if (id == 1)
                {
                    _selectMap.OpenScroll();
                    SetAnimMap("idle2", true);
                    NameMap.SetActive(true);
                    skeletonMap.raycastTarget = true;
                }
            }
        }
    }
    private void ActiveEvent(TrackEntry entry, Spine.Event e)
    {
        if (e.Data.Name == "start")
        {
            transform.SetParent(pointTop);
            MasterAudio.FireCustomEvent("ExplosionMap", transform);
        }
        else if (e.Data.Name == "end")
        {
            SetMapBackPointParent();
            MasterAudio.FireCustomEvent("UnlockMap", transform);
        }
    }
    /// <summary>
    /// Hides the name before the base sequence starts, since the finished animation turns it back
    /// on only when id is 1.
    /// </summary>
    public override void Unlock()
    {
        NameMap.SetActive(false);
        base.Unlock();
    }
    public override void Lock()
    {
        SetAnimMap("idle", true);
    }
    public override void OpenMap()
    {
        NameMap.SetActive(true);
        skeletonMap.raycastTarget = true;
    }
}
