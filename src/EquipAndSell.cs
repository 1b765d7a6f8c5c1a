/*
 * Animates a panel open and closed. Opening grows the panel's RectTransform from height 0 to 160
 * at width 640 while the Board child scales up on Y, both linearly over 0.25 s. Closing runs the
 * reverse, then deactivates the object.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;

public class EquipAndSell : MonoBehaviour
{
    public Transform Board;
#pragma warning disable 0649
    private Tween _tween1;
    private Tween _tween2;
#pragma warning restore 0649

    public void ScaleBG()
    {
        // Stopping any running tween first stops an open and a close from fighting over the same
        // size and scale.
        if (_tween1 != null) _tween1.Kill();
        if (_tween2 != null) _tween2.Complete();

        transform.GetComponent<RectTransform>().sizeDelta = new Vector2(640, 0);
        _tween1 = transform.GetComponent<RectTransform>().DOSizeDelta(new Vector2(640, 160), 0.25f).SetEase(Ease.Linear);

        Board.transform.localScale = new Vector3(1, 0.01f, 1);
        _tween2 = Board.transform.DOScale(1, 0.25f).SetEase(Ease.Linear);
    }
    public void ScaleSmall()
    {
        if (_tween1 != null) _tween1.Complete();
        if (_tween2 != null) _tween2.Complete();

        _tween1 = transform.GetComponent<RectTransform>().DOSizeDelta(new Vector2(640, 0), 0.25f).SetEase(Ease.Linear).OnComplete(Hide);
        _tween2 = Board.transform.DOScaleY(0, 0.25f).SetEase(Ease.Linear);
    }
    void Hide()
    {
        gameObject.SetActive(false);
    }
}
