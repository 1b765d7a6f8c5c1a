using DG.Tweening;
using UnityEngine;

/// <summary>
/// The in-battle mission panel. It opens and closes while the battle is paused, then gives the
/// mission button back.
/// </summary>
public class UIMissionChallenge : MonoBehaviour
{
    public UIGamePlayTest _UIGamePlay;
    public Transform board;
    /// <summary>
    /// The tick of each of the stage's three missions.
    /// </summary>
    public GameObject[] tickComplete;

    public void OpenUI()
    {
        for (int i = 0; i < tickComplete.Length; i++)
        {
            tickComplete[i].SetActive(_UIGamePlay.isFinishMission[i] == 1);
        }
        board.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        board.DOScale(1f, 0.3f).SetEase(Ease.OutBack).SetUpdate(true).OnComplete(_UIGamePlay.OpenBox);
    }

    public void CloseUI()
    {
        board.DOScale(0.1f, 0.2f).SetEase(Ease.InBack).SetUpdate(true).OnComplete(() =>
        {
            gameObject.SetActive(false);
            _UIGamePlay.OpenBox();
        });
    }
}
