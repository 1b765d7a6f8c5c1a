/*
 * Plays a chest opening and deals its cards. Start registers Spine callbacks, shows one slot per
 * bought card, and plays the chest's looping "close" animation. One second later the "attack"
 * animation starts. Its "open" event fills the cards and starts ShowCard. When "attack" finishes,
 * the matching looping "open" animation takes over. The OK button appears after the cards arrive
 * and destroys the object. numberBuy must not exceed Card.Length, and Card.Length must not exceed
 * posCardEnd.Length.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;
using DG.Tweening;
using DarkTonic.MasterAudio;

public class OpenChest : MonoBehaviour
{
    public int idChest;
    public int numberBuy;
    public SkeletonGraphic skeletonBox;
    public CardChest[] Card;

    public GameObject BtnOk;
    public Transform[] posCardEnd;

    public Sprite[] spriteBG;
    public Sprite[] spriteFrame;

    private ItemController itemGet;

    private void Start()
    {
        BtnOk.SetActive(false);
        // Register events.
        skeletonBox.AnimationState.Complete += this.AnimationComplete;
        skeletonBox.AnimationState.Event += this.ActiveEvent;

        // Slots beyond numberBuy are hidden so only bought cards have a place to land.
        for(int i = 0; i < Card.Length; i++)
        {
            if(i < numberBuy)
            {
                posCardEnd[i].gameObject.SetActive(true);
            } else
            {
                posCardEnd[i].gameObject.SetActive(false);
            }
        }

        // Any idChest outside 0 to 7 keeps whatever animation is current, but the opening
        // coroutine still starts.
        SetAnimationIdle();
    }

    private void SetAnimationIdle()
    {
        switch (idChest)
        {
            case 0:
                SetAnim("close0", true);
                break;
            case 1:
                SetAnim("close1", true);
                break;
            case 2:
                SetAnim("close2", true);
                break;
            case 3:
                SetAnim("close3", true);
                break;
            case 4:
                SetAnim("close4", true);
                break;
            case 5:
                SetAnim("close5", true);
                break;
            case 6:
                SetAnim("close6", true);
                break;
            case 7:
                SetAnim("close7", true);
                break;
        }


        StartCoroutine(OpenNow());
    }

    IEnumerator OpenNow()
    {
        yield return new WaitForSeconds(1);
        SetAnimationOpen();
    }

    private void SetAnimationOpen()
    {
        switch (idChest)
        {
            case 0:
                SetAnim("attack0", false);
                break;
            case 1:
                SetAnim("attack1", false);
                break;
            case 2:
                SetAnim("attack2", false);
                break;
            case 3:
                SetAnim("attack3", false);
                break;
            case 4:
                SetAnim("attack4", false);
                break;
            case 5:
                SetAnim("attack5", false);
                break;
            case 6:
                SetAnim("attack6", false);
                break;
            case 7:
                SetAnim("attack7", false);
                break;
        }
    }

    private void SetAnim(string name, bool loop)
    {
        // Skips setting an animation that is already on track 0, so a looping animation is not
        // restarted from its first frame.
        if (skeletonBox.AnimationState.GetCurrent(0).animation.name != name)
        {
            skeletonBox.AnimationState.SetAnimation(0, name, loop);
        }
    }

    private void AnimationComplete(TrackEntry entry)
    {
        // Only attack1 to attack7 have a follow-up, so a finished attack0 or any other animation
        // leaves the track as it is.
        if (entry.animation.name == "attack1")
        {
            SetAnim("open1", true);
        } else if (entry.animation.name == "attack2")
        {
            SetAnim("open2", true);
        } else if (entry.animation.name == "attack3")
        {
            SetAnim("open3", true);
        } else if (entry.animation.name == "attack4")
        {
            SetAnim("open4", true);
        } else if (entry.animation.name == "attack5")
        {
            SetAnim("open5", true);
        } else if (entry.animation.name == "attack6")
        {
            SetAnim("open6", true);
        } else if (entry.animation.name == "attack7")
        {
            SetAnim("open7", true);
        }
    }

    private void ActiveEvent(TrackEntry entry, Spine.Event e)
    {
        // Cards are filled when the Spine event named "open" fires, not when the animation ends,
        // so they are ready as the chest visibly opens.
        if(e.Data.name == "open")
        {
            MasterAudio.PlaySound("UISFX", 1, null, 0, "chest_open");

            // For idChest 7 every card uses RandomItemRed. For other chests buying several cards
            // makes the first one SureItem and the rest RandomItem: with numberBuy 5, card 0 is
            // sure and cards 1 to 4 are random. A single card is always random.
            if (idChest != 7)
            {
                for (int i = 0; i < numberBuy; i++)
                {
                    if (numberBuy != 1)
                    {
                        if (i == 0)
                        {
                            Card[i].SureItem();
                        }
                        else
                        {
                            Card[i].RandomItem();
                        }
                    }
                    else
                    {
                        Card[i].RandomItem();
                    }
                }
            }
            else
            {
                for (int i = 0; i < numberBuy; i++)
                {
                    Card[i].RandomItemRed();
                }
            }

            StartCoroutine(ShowCard());

        }
    }

    IEnumerator ShowCard()
    {
        for(int i = 0; i < numberBuy; i++)
        {
            MasterAudio.PlaySound("UISFX", 1, null, 0, "openCard");

            // Each card is parented to its slot, scaled up over one second and moved to the slot's
            // centre over half a second, with a 0.1 s stagger between cards.
            Card[i].transform.SetParent(posCardEnd[i]);
            Card[i].transform.DOScale(1, 1).SetEase(Ease.OutBack);
            Card[i].GetComponent<RectTransform>().DOAnchorPos(Vector2.zero, 0.5f, false).SetEase(Ease.Linear);
            yield return new WaitForSeconds(0.1f);
        }
        // Invoke finds the method by its name, so renaming ShowBtnOk breaks this call without a
        // compile error.
        Invoke("ShowBtnOk", 0.5f);
    }

    private void ShowBtnOk()
    {
        skeletonBox.gameObject.SetActive(false);
        BtnOk.SetActive(true);
    }

    public void OnclickOk()
    {


        Destroy(gameObject);
    }
}
