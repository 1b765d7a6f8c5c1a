/*
 * Animates the _loadingProgress image's fill linearly from its current value to 1 over two seconds
 * through the fillAmout property.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class LoadingDialog : MonoBehaviour {

	public Image _loadingProgress;

	public float fillAmout {
		get {
			return _loadingProgress.fillAmount;
		}
		set {
		_loadingProgress.fillAmount = value;
		}
	}
	// Use this for initialization
	void Start () {
		DOTween.To(() => fillAmout, x => fillAmout = x, 1, 2f).SetEase(Ease.Linear);
	}
}
