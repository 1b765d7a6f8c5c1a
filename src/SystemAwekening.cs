/*
 * Drives an awakening screen. Start slides the panels in, selects the idBtnAll tab and spins two
 * background circles forever. Tab buttons switch between parallel arrays of buttons, icons and
 * content objects. Material taps fill an info panel that the detail button splits open. Back
 * slides everything out, and the tween's completion destroys the whole object.
 */
using UnityEngine;
using DG.Tweening;
using I2.Loc;
using UnityEngine.UI;

public class SystemAwekening : MonoBehaviour
{
	/// <summary>
	/// idBtnAll is the tab that Start selects, as an index into btnAll, IconBtnAll and systemAll.
	/// </summary>
	public int idBtnAll,idHr;
	public Button[] btnAll;
	public Image[] IconBtnAll;
	public Image ImageSoul;
	public Sprite[] spriteBtnAll,IconBtnAllLight,IconBtnAllGray,spriteSoulHeroes,spriteFragment;
	public GameObject[] systemAll;
	public GameObject Info,btnDetail,bgName;
	public GameObject[] allMaterial;
	public Transform pointParent,bgCircleBig,bgCircleSmall;
	public RectTransform bgInfo,bgWayGain,middle,left,top;
	public Text textDes,textUseTo,textName,textCoin;
	public BtnWayGainMaterial[] buttonWayGain;
	private GameObject Noti;
	private string[] nameTypeMaterial = {"",""};

	void Start()
	{
		AnimStart ();
		OnclickBtnAll (idBtnAll);
		RunBGCricle ();
	}

	void AnimStart()
	{
		top.DOAnchorPosY (467f, 0.5f).SetEase(Ease.Linear);
		left.DOAnchorPosX (-840, 0.5f).SetEase(Ease.Linear);
		middle.DOAnchorPosY (0f, 0.5f).SetEase(Ease.Linear);
	}

	void AnimEnd()
	{
		top.DOAnchorPosY (700f, 0.25f).SetEase(Ease.Linear);
		left.DOAnchorPosX (-1200, 0.25f).SetEase(Ease.Linear);
		// Only this tween carries the completion callback, so the object is destroyed when the
		// middle panel finishes its 0.25 s slide.
		middle.DOAnchorPosY (-1000, 0.25f).SetEase(Ease.Linear).OnComplete(DestroyObject);
	}

	void DestroyObject()
	{
		Destroy (gameObject);
	}

	public void RunBGCricle()
	{
		// A loop count of -1 repeats without end, so each circle turns 359 degrees every 25
		// seconds, in opposite directions.
		bgCircleBig.DORotate (new Vector3 (0f,0f,+359f), 25f,RotateMode.FastBeyond360).SetEase (Ease.Linear).SetLoops (-1, LoopType.Restart);
		bgCircleSmall.DORotate (new Vector3 (0f,0f,-359f), 25f,RotateMode.FastBeyond360).SetEase (Ease.Linear).SetLoops (-1, LoopType.Restart);
	}

	void Update()
	{
		// This is refreshed every frame, so coin changes made anywhere show without a callback.
		textCoin.text = GameManager.totalCoin.ToString ();
	}
		
	public void OnclickBtnAll(int idBtn)
	{
		// btnAll, IconBtnAll, IconBtnAllLight, IconBtnAllGray and systemAll are read by the same
		// index. For idBtn 1, button 1 gets the selected sprite, its light icon and its panel, and
		// every other button is greyed and re-enabled. An idBtn outside the range deselects all of
		// them.
		for (int i = 0; i < btnAll.Length; i++)
		{
			if (i == idBtn) 
			{
				// The selected tab is made non-interactable, so pressing it again does nothing.
				btnAll [i].interactable = false;
				btnAll [i].GetComponent<Image> ().sprite = spriteBtnAll [0];
				btnAll [i].GetComponent<Image> ().SetNativeSize ();

				IconBtnAll [i].sprite = IconBtnAllLight [i];
				IconBtnAll [i].SetNativeSize ();

				systemAll [i].SetActive (true);
			} 
			else 
			{
				btnAll [i].interactable = true;
				btnAll [i].GetComponent<Image> ().sprite = spriteBtnAll [1];
				btnAll [i].GetComponent<Image> ().SetNativeSize ();

				IconBtnAll [i].sprite = IconBtnAllGray [i];
				IconBtnAll [i].SetNativeSize ();

				systemAll [i].SetActive (false);
			}
		}
		// The name background only shows on tab 0.
		if (idBtn == 0)
			bgName.SetActive (true);
		else
			bgName.SetActive (false);
	}

	public void OnclickBack()
	{
		AnimEnd ();
	}

	#region แคปซูล จุติ
	public void OnclickDetail()
	{
		btnDetail.SetActive (false);
		bgWayGain.gameObject.SetActive (true);

		// The two panels slide apart to sit side by side. ShowInfoMateral snaps them back to zero.
		bgInfo.DOAnchorPosX(-450f, 0.5f).SetEase(Ease.Linear);
		bgWayGain.DOAnchorPosX (450f, 0.5f).SetEase(Ease.Linear);
	}

	public void ShowNotifice(int type)
	{
		// Only one toast exists at a time, because the previous one is destroyed first.
		if(Noti != null)
			Destroy (Noti);
		
		Noti = Instantiate (Resources.Load ("SelectMap/NotificeToast"))as GameObject;

		Noti.transform.SetParent (pointParent);
		Noti.transform.localPosition = Vector3.zero;
		Noti.transform.localScale = Vector3.one;
		// The toast is placed 300 units above the parent anchor after it is parented.
		Noti.transform.GetComponent<RectTransform>().anchoredPosition = new Vector3(0f,300f,0f);

		Noti.GetComponent<NotificeController> ().typeNotifice = type;
	}


	public void LoadChaoGate()
	{
		GameObject notifice = Instantiate (Resources.Load ("SelectMap/ChaoGate"))as GameObject;
		notifice.GetComponent<ChaoGateController> ().pointParent = pointParent;
		SetChild (notifice);
	}

	/// <summary>
	/// _typeMaterial picks the visible material object and the key family. _type picks the sprite
	/// and the key suffix. For example, (2, 3) shows spriteSoulHeroes[3] and
	/// "UIText/txt_MaterialSoul_3". Other _typeMaterial values only reset the layout.
	/// </summary>
	public void ShowInfoMateral(int _typeMaterial,int _type)
	{
		Info.SetActive (true);
		btnDetail.SetActive (true);

		bgWayGain.gameObject.SetActive (false);
		bgInfo.anchoredPosition = Vector2.zero;
		bgWayGain.anchoredPosition = Vector2.zero;

		for (int i = 0; i < allMaterial.Length; i++) 
		{
			if (i == _typeMaterial)
				allMaterial [i].SetActive (true);
			else
				allMaterial [i].SetActive (false);
		}

		switch (_typeMaterial) 
		{
		case 0:
			textName.text = ScriptLocalization.Get ("UIText/txt_MaterialAncient");
			textDes.text = ScriptLocalization.Get ("InfoItem/Des_MaterialAncient");
			textUseTo.text = ScriptLocalization.Get ("InfoItem/UseTo_MaterialAncient");

			// Only the first of five way-gain buttons is shown, labelled for this material type.
			for (int i = 0; i < 5; i++) {
				if (i < 1) {
					buttonWayGain [i].gameObject.SetActive (true);
					buttonWayGain [i].SetTextAwekening (0);
				} else
					buttonWayGain [i].gameObject.SetActive (false);
			}
			break;
		
		case 1:
			Image icon = allMaterial [1].GetComponent<Image> ();
			icon.sprite = spriteFragment [_type];
			icon.SetNativeSize ();

			textName.text = ScriptLocalization.Get ("UIText/txt_MaterialFragment_" + _type);
			textDes.text = ScriptLocalization.Get ("InfoItem/Des_MaterialFragment_" + _type);
			textUseTo.text = ScriptLocalization.Get ("InfoItem/UseTo_MaterialFragment_" + _type);

			for (int i = 0; i < 5; i++) {
				if (i < 1) {
					buttonWayGain [i].gameObject.SetActive (true);
					buttonWayGain [i].SetTextAwekening (1);
				} else
					buttonWayGain [i].gameObject.SetActive (false);
			}
			break;

		case 2:
			ImageSoul.sprite = spriteSoulHeroes [_type];
			ImageSoul.SetNativeSize ();

			textName.text = ScriptLocalization.Get ("UIText/txt_MaterialSoul_" + _type);
			textDes.text = ScriptLocalization.Get ("InfoItem/Des_MaterialSoul_" + _type);
			textUseTo.text = ScriptLocalization.Get ("InfoItem/UseTo_MaterialSoul_" + _type);

			for (int i = 0; i < 5; i++) {
				if (i < 1) {
					buttonWayGain [i].gameObject.SetActive (true);
					buttonWayGain [i].SetTextAwekening (2);
				} else
					buttonWayGain [i].gameObject.SetActive (false);
			}
			break;
		}
	}

	public void OnclickHideInfo()
	{
		Info.SetActive (false);
	}

	#endregion

	/// <summary>
	/// The child is reparented under pointParent and centred with unit scale.
	/// </summary>
	public void SetChild(GameObject child)
	{
		child.transform.SetParent (pointParent);
		child.transform.localScale = Vector3.one;
		child.transform.localPosition = Vector3.zero;
		child.GetComponent<RectTransform> ().anchoredPosition = Vector2.zero;
	}
}
