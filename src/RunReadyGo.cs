/*
 * Plays a Ready-then-Go intro with DOTween and then destroys itself. The intro is skipped at
 * tutorial Step0_Start.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class RunReadyGo : MonoBehaviour {
    public GameObject Ready;
    public GameObject Go;

    public void StartRunReadyGo()
    {
        if(GameManager.Tutorial != TutorialStep.Step0_Start)
        {
            ShowReady();
        }
    }
    void ShowReady()
    {
        Ready.GetComponent<RectTransform>().DOAnchorPosX(0f, 0.5f).SetEase(Ease.Linear).OnComplete(RunReady);
    }
    void RunReady()
    {
        // After a 0.5 s delay, Ready moves up for 0.75 s and then is destroyed. ShowGo is
        // scheduled 0.75 s after this call, so Go appears while Ready is still leaving.
        Ready.GetComponent<RectTransform>().DOAnchorPosY(1000f, 0.75f).SetEase(Ease.Linear).SetDelay(0.5f).OnComplete(DestroyReady);
        Ready.GetComponent<Image>().DOFade(0, 1f).SetEase(Ease.Linear).SetDelay(0.6f);
        Invoke("ShowGo", 0.75f);
    }
    void DestroyReady()
    {
        Destroy(Ready);
    }    
    void ShowGo()
    {
        Go.SetActive(true);
        Go.transform.DOScale(1.5f, 0.75f).SetEase(Ease.Linear).OnComplete(DestroyGo);
        Go.GetComponent<Image>().DOFade(0, 1f).SetEase(Ease.Linear).SetDelay(0.3f);
    }
    void DestroyGo()
    {
        Destroy(Go);
        // Destroying this object ends the sequence, so StartRunReadyGo works once per instance.
        Destroy(this.gameObject);
    }    
}
