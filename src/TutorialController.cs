/*
 * Runs a pointing-hand tutorial overlay. On start it swings two hand graphics side to side and
 * shows the one picked by type. Each click advances a step machine held in the static
 * GameManager.Tutorial (stage) and GameManager.TutorialNoSave (step) values. A click matches the
 * current stage and step pair, bumps or resets the step, calls a handler on a component of
 * _Object, and in many branches destroys this overlay. Progress and completion are reported
 * through FB.LogAppEvent.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Facebook.Unity;

public class TutorialController : MonoBehaviour
{
    /// <summary>
    /// Picks the visible hand: 0 shows HandTutorial, any other value shows HandTutorial2. Start and
    /// ShowHand both read it.
    /// </summary>
    public int type;
    public GameObject HandTutorial;
    public GameObject HandTutorial2;
    /// <summary>
    /// Receives the tutorial callbacks. It must carry the component that the matching stage and
    /// step branch asks for, because GetComponent returns null otherwise and the call on it then
    /// throws.
    /// </summary>
    public GameObject _Object;
    public GameObject BgMO;
    public UnityEngine.UI.Image Image;

    private void Start()
    {
        // Both hands tween without end between their start X and an anchored X of -100 or +100,
        // taking 0.5 seconds each way with a linear ease, so the two swing in opposite directions.
        HandTutorial.GetComponent<RectTransform>().DOAnchorPosX(-100, 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
        HandTutorial2.GetComponent<RectTransform>().DOAnchorPosX( 100, 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);

        // Only one hand stays active here, the same choice ShowHand makes later.
        if (type == 0)
        {
            HandTutorial2.SetActive(false);
        }
        else
        {
            HandTutorial.SetActive(false);
        }
    }

    /// <summary>
    /// Sends an event whose name carries the step number, e.g. progress 3 logs TutProgress_3.
    /// </summary>
    public void LogTutProgressEvent(int progress)
    {
        FB.LogAppEvent("TutProgress_" + progress);
    }

   
    /// <summary>
    /// Advances the tutorial by one click. Only the first branch whose stage and step both match
    /// runs, and a pair that matches no branch does nothing. Branches that destroy the overlay end
    /// its part in the flow, while those that leave it alive let the same hand take the next click.
    /// </summary>
    public void OnclickHandTutorial()
    {
        if (GameManager.Tutorial == 0 && GameManager.TutorialNoSave == 1)
        {

            // Stage 0 step 1 hands control back to the battle UI and leaves the step as it is.
            _Object.GetComponent<UIGamePlayTest>().BtnAttackComeBack();
            Destroy(gameObject);

        }
        else if (GameManager.Tutorial == 1 && GameManager.TutorialNoSave == 0)
        {

            // Stage 1 counts its step from 0 up to 3, one per click, each time removing the hand.
            GameManager.TutorialNoSave += 1;
            Destroy(gameObject);

            FB.LogAppEvent("StartAdventureTut");

        }
        else if (GameManager.Tutorial == 1 && GameManager.TutorialNoSave == 1)
        {
            GameManager.TutorialNoSave += 1;
            _Object.GetComponent<SelectMapController>().SetMapBack();
            Destroy(gameObject);
        }
        else if (GameManager.Tutorial == 1 && GameManager.TutorialNoSave == 2)
        {
            GameManager.TutorialNoSave += 1;
            _Object.GetComponent<WindowStageController>().BtnStartComback();
            Destroy(gameObject);
        }
        else if (GameManager.Tutorial == 2 && GameManager.TutorialNoSave == 10)
        {
            GameManager.TutorialNoSave += 1;
            // Stage 2 step 10 moves to step 11 and keeps the hand alive.
            _Object.GetComponent<SystemWinController>().BtnHomeComback();
        }
        else if (GameManager.Tutorial == 2 && GameManager.TutorialNoSave == 0)
        {
            GameManager.TutorialNoSave += 1;
            _Object.GetComponent<MainController>().BtnBack(3);
            Destroy(gameObject);
        }
        else if (GameManager.Tutorial == 2 && GameManager.TutorialNoSave == 1)
        {
            GameManager.TutorialNoSave += 1;
            // Stage 2 steps 1 and 2 walk through the inventory upgrade screens without destroying
            // the hand, so the same overlay is clicked again.
            _Object.GetComponent<SystemInventoryController>().TutorialUpgrade();
        }
        else if (GameManager.Tutorial == 2 && GameManager.TutorialNoSave == 2)
        {
            GameManager.TutorialNoSave += 1;
            _Object.GetComponent<SystemInventoryController>().TutorialUpgradeCoin();
        }
        else if (GameManager.Tutorial == 2 && GameManager.TutorialNoSave == 3)
        {
            // Ends the inventory part by jumping to stage 3 at step 9. The next click then matches
            // stage 3 step 9, and the one after that matches step 10, which resets the step to 0
            // for the hero part.
            GameManager.Tutorial = 3;
            GameManager.TutorialNoSave = 9;
            _Object.GetComponent<SystemInventoryController>().TutorialEquip();
        }
        else if (GameManager.Tutorial == 3 && GameManager.TutorialNoSave == 9)
        {
            GameManager.TutorialNoSave += 1;
            _Object.GetComponent<SystemInventoryController>().TutorialQuit();
        }
        else if (GameManager.Tutorial == 3 && GameManager.TutorialNoSave == 10)
        {
            // Resetting to 0 lets the following stage 3 branches run from their first step.
            GameManager.TutorialNoSave = 0;
            Destroy(gameObject);
        }
        else if (GameManager.Tutorial == 3 && GameManager.TutorialNoSave == 0)
        {
            GameManager.TutorialNoSave += 1;
            _Object.GetComponent<MainController>().BtnBack(0);
            Destroy(gameObject);
        }
        else if (GameManager.Tutorial == 3 && GameManager.TutorialNoSave == 1)
        {
            GameManager.TutorialNoSave += 1;
            _Object.GetComponent<SystemHeroController>().TutorialViewSkill();
        }
        else if (GameManager.Tutorial == 3 && GameManager.TutorialNoSave == 2)
        {
            GameManager.TutorialNoSave += 1;
            _Object.GetComponent<SystemHeroController>().TutorialUpSkill();
        }
        else if (GameManager.Tutorial == 3 && GameManager.TutorialNoSave == 3)
        {
            // Ends the hero part the same way: stage 4 at step 10, whose next click resets the
            // step to 0.
            GameManager.Tutorial = 4;
            GameManager.TutorialNoSave = 10;
            _Object.GetComponent<SystemHeroController>().TutorialQuit();
        }
        else if (GameManager.Tutorial == 4 && GameManager.TutorialNoSave == 10)
        {
            GameManager.TutorialNoSave = 0;
            Destroy(gameObject);
        }
        else if (GameManager.Tutorial == 4 && GameManager.TutorialNoSave == 0)
        {
            GameManager.TutorialNoSave += 1;
            // Stage 4 steps 0 to 2 start play, return from the map and collect from the stage
            // window, removing the hand each time.
            _Object.GetComponent<MainController>().OnclickStart();
            Destroy(gameObject);
        }
        else if (GameManager.Tutorial == 4 && GameManager.TutorialNoSave == 1)
        {
            GameManager.TutorialNoSave += 1;
            _Object.GetComponent<SelectMapController>().SetMapBack();
            Destroy(gameObject);
        }
        else if (GameManager.Tutorial == 4 && GameManager.TutorialNoSave == 2)
        {
            GameManager.TutorialNoSave += 1;
            _Object.GetComponent<WindowStageController>().BtnCollectAndCupBack();
            Destroy(gameObject);
        }
        else if (GameManager.Tutorial == 5 && GameManager.TutorialNoSave == 10)
        {
            // Stage 5 step 10 moves to step 11. Steps 0 and 1 count up to 2.
            GameManager.TutorialNoSave += 1;
            _Object.GetComponent<WindowStageController>().BtnStartComback();
            Destroy(gameObject);
        }
        else if (GameManager.Tutorial == 5 && GameManager.TutorialNoSave == 0)
        {
            // Only advances the step and removes the overlay, with no callback.
            GameManager.TutorialNoSave += 1;
            Destroy(gameObject);
        }
        else if (GameManager.Tutorial == 5 && GameManager.TutorialNoSave == 1)
        {
            GameManager.TutorialNoSave += 1;
            _Object.GetComponent<SelectMapController>().SetMapBack();
            Destroy(gameObject);
        }
        else if (GameManager.Tutorial == 6 && GameManager.TutorialNoSave == 2)
        {
            GameManager.TutorialNoSave += 1;
            _Object.GetComponent<WindowStageController>().BtnStartComback();
            Destroy(gameObject);
        }
        else if (GameManager.Tutorial == 6 && GameManager.TutorialNoSave == 10)
        {
            // Stage 6 step 10 resets the step to 0. Steps 0 and 1 then count up as in stage 5.
            GameManager.TutorialNoSave = 0;
            Destroy(gameObject);
        }
        else if (GameManager.Tutorial == 6 && GameManager.TutorialNoSave == 0)
        {
            GameManager.TutorialNoSave += 1;
            Destroy(gameObject);
        }
        else if (GameManager.Tutorial == 6 && GameManager.TutorialNoSave == 1)
        {
            GameManager.TutorialNoSave += 1;
            _Object.GetComponent<SelectMapController>().SetMapBack();
            Destroy(gameObject);
        }
        else if (GameManager.Tutorial == 6 && GameManager.TutorialNoSave == 2)
        {
            GameManager.TutorialNoSave += 1;
            _Object.GetComponent<WindowStageController>().BtnStartComback();
            Destroy(gameObject);
        }
        else if (GameManager.Tutorial == 7 && GameManager.TutorialNoSave == 0)
        {
            GameManager.TutorialNoSave += 1;
            // Stage 7 opens the skill tree and upgrades there, keeping the hand for the upgrade
            // click.
            _Object.GetComponent<MainController>().BtnBack(1);
            Destroy(gameObject);
        }
        else if (GameManager.Tutorial == 7 && GameManager.TutorialNoSave == 1)
        {
            GameManager.TutorialNoSave += 1;
            _Object.GetComponent<SystemSkillTreeController>().TutorialUpgrade();
        }
        else if (GameManager.Tutorial == 7 && GameManager.TutorialNoSave == 2)
        {
            // Closes the skill tree part and parks at stage 8 step 10, which the next click
            // reports as the finished main tutorial.
            GameManager.Tutorial = 8;
            GameManager.TutorialNoSave = 10;
            _Object.GetComponent<SystemSkillTreeController>().TutorialQuit();
        }
        else if (GameManager.Tutorial == 8 && GameManager.TutorialNoSave == 10)
        {
            // The stage and step are left unchanged here.
            LogCompletedTutorialEvent("Main Tutorial", true);
            Destroy(gameObject);
        }
        else if (GameManager.Tutorial == 20 && GameManager.TutorialNoSave == 0)
        {
            GameManager.TutorialNoSave += 1;
            _Object.GetComponent<MainController>().BtnBack(6);
            Destroy(gameObject);
        }
        else if (GameManager.Tutorial == 20 && GameManager.TutorialNoSave == 1)
        {
            // Summon part: step 1 moves to stage 21 at step 10 before returning from the summon
            // screen.
            GameManager.TutorialNoSave = 10;
            GameManager.Tutorial = 21;        
            _Object.GetComponent<SummonController>().TutorialOneTimeBack();
            Destroy(gameObject);
        }
        else if (GameManager.Tutorial == 23)
        {
            LogCompletedTutorialEvent("Summon Tutorial", true);
            Destroy(gameObject);
        }

    }
    /// <summary>
    /// Reports a completion with fb_content_id set to the given id and fb_success set to 1 or 0,
    /// e.g. success true sends 1.
    /// </summary>
    public void LogCompletedTutorialEvent(string contentId, bool success)
    {
        var parameters = new Dictionary<string, object>();
        parameters["fb_content_id"] = contentId;
        parameters["fb_success"] = success ? 1 : 0;

        FB.LogAppEvent("fb_mobile_tutorial_completion", parameters: parameters);
    }
    /// <summary>
    /// Re-shows the hand picked by type and hides the other.
    /// </summary>
    public void ShowHand()
    {
        if (type == 0)
        {
            HandTutorial2.SetActive(false);
            HandTutorial.SetActive(true);       
        }
        else
        {
            HandTutorial.SetActive(false);
            HandTutorial2.SetActive(true);
        }
    }

    /// <summary>
    /// Hides both hands without touching the tweens or the tutorial state.
    /// </summary>
    public void HideHand()
    {
        HandTutorial.SetActive(false);
        HandTutorial2.SetActive(false);
    }
}
