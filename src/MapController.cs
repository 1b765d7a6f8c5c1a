/*
 * Drives one map icon on the map-selection screen through two Spine skeletons, the map itself and
 * a paper scroll (skeletonCuon) shown beside it. SelectMapController picks the starting state by
 * calling Lock, OpenMap, Unlock or ShowActive. From there the map's animation completions and
 * timeline events chain the rest: they move the object under pointTop, open and later close the
 * scroll, and call back into SelectMapController to re-enable scrolling and start the tutorial.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;
using Spine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;

public class MapController : MonoBehaviour {
    /// <summary>
    /// Set to 1 by SelectMapController on the map it scrolls to. Only then do the completion
    /// handlers call OpenScroll and make the map clickable.
    /// </summary>
    public int id;
    public SkeletonGraphic skeletonMap;
    public SkeletonGraphic skeletonCuon;

    public GameObject NameMap;
    public GameObject NameMapCuon;
    public Transform pointParent;
    public Transform pointTop;
    public SelectMapController _selectMap;
    public float NumberPosX;
    public virtual void Start()
    {
        NameMap.SetActive(false);
        skeletonMap.raycastTarget = false;
        skeletonMap.AnimationState.Complete += AnimationComplete;
        skeletonMap.AnimationState.Event += ActiveEvent;
        skeletonCuon.AnimationState.Complete += AnimationCompleteCuon;
        skeletonCuon.gameObject.SetActive(false);
    }
    public void SetCuonOpen()
    {
        skeletonCuon.gameObject.SetActive(true);
        // Moves the scroll to NumberPosX on x and keeps its placed y.
        skeletonCuon.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(NumberPosX, skeletonCuon.gameObject.GetComponent<RectTransform>().anchoredPosition.y);
        SetAnimCuon("open", false);
    }
    private void SetAnimCuon(string name, bool loop)
    {
        // Replaces the animation on track 0 only when it differs, so a looping idle that is
        // already playing is not restarted from its first frame.
        if (skeletonCuon.AnimationState.GetCurrent(0).Animation.name != name)
        {
            skeletonCuon.AnimationState.SetAnimation(0, name, loop);
        }
    }
    void AnimationComplete(TrackEntry entry)
    {
        // Looping idle animations are ignored. A finished unlock opens the scroll, and on the
        // focused map it also lets the list scroll again and loops idle2.
        if (entry.Animation.name != "idle" && entry.Animation.name != "idle2")
        {
            if (entry.Animation.name == "unlock")
            {
                SetCuonOpen();
                if (id == 1)
                {
                    
                    _selectMap.OpenScroll();
                    SetAnimMap("idle2", true);
                    NameMap.SetActive(true);
                    skeletonMap.raycastTarget = true;

                }
                checktutorial();

            }
            else if (entry.Animation.name == "born")
            {
                SetAnimMap("idle2", true);
            }
            
        }
    }
    void AnimationCompleteCuon(TrackEntry entry)
    {
        if (entry.Animation.name == "open")
        {
            NameMapCuon.SetActive(true);
            SetAnimCuon("idle", true);
            // The scroll name stays visible for three seconds, then AfterOpen plays close. The
            // first completion of close deactivates the scroll object.
            StartCoroutine(AfterOpen());
        }
        else if (entry.Animation.name == "close")
        {
            skeletonCuon.gameObject.SetActive(false);
        }
    }
    IEnumerator AfterOpen()
    {
        yield return new WaitForSeconds(3f);
        NameMapCuon.SetActive(false);
        MasterAudio.FireCustomEvent("ClosePaperScroll", transform);
        SetAnimCuon("close", true);
    }
    public virtual void OpenMap()
    {
        NameMapCuon.SetActive(false);
        NameMap.SetActive(true);
        skeletonMap.raycastTarget = true;
    }
    void ActiveEvent(TrackEntry entry, Spine.Event e)
    {
        // Events keyed in the map animation: start moves the map under pointTop while it plays,
        // end returns it to pointParent, and paper opens the scroll partway through.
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
        else if (e.Data.Name == "paper")
        {
            SetCuonOpen();
            if(id == 1)
            {
                _selectMap.OpenScroll();
                NameMap.SetActive(true);
                skeletonMap.raycastTarget = true;
            }
            checktutorial();
        }
    }
    void checktutorial()
    {
        if (GameManager.Tutorial == KeyTutorial.Map || GameManager.Tutorial == KeyTutorial.Map1 || GameManager.Tutorial == KeyTutorial.Map2 || GameManager.Tutorial == KeyTutorial.Map3)
        {
            _selectMap.Tutorial1();
        }
    }
    public void SetMapBackPointParent()
    {
        transform.SetParent(pointParent);
    }
    protected void SetAnimMap(string name, bool loop)
    {
        if (skeletonMap.AnimationState.GetCurrent(0).Animation.name != name)
        {
            skeletonMap.AnimationState.SetAnimation(0, name, loop);
        }
    }
    /// <summary>
    /// Settles on idle, then one second later starts the one-shot unlock. That animation's events
    /// and completion drive the rest of the sequence.
    /// </summary>
    public virtual void Unlock()
    {
        SetAnimMap("idle",true);
        StartCoroutine(AfterIdle());

    }
    public virtual void Lock()
    {
        SetAnimMap("idle", true);
        NameMapCuon.SetActive(true);
        skeletonCuon.gameObject.SetActive(true);
    }
    IEnumerator AfterIdle()
    {
        yield return new WaitForSeconds(1f);
        SetAnimMap("unlock", false);
    }
    /// <summary>
    /// Replays born for a map that was unlocked before. Its completion switches to the idle2 loop.
    /// </summary>
    public void ShowActive()
    {
        NameMap.SetActive(false);
        MasterAudio.FireCustomEvent("StoneMap", transform);
        SetAnimMap("born", false);
    }
    public void HideNameMap()
    {
        NameMap.SetActive(false);
    }
    public void ShowNameMap()
    {
        NameMap.SetActive(true);
    }
}
