/*
 * Runs the stage-selection window for one map, which holds twelve stages. Picking a mode checks
 * that it is unlocked, then sets GameManager.stage and the stage's energy cost, refreshes the
 * bonus cup and spawns the stage buttons one by one. Once all buttons exist, a tutorial step may
 * run. When the window is enabled, it turns the time passed since the saved timestamp into hero
 * energy and starts a per-second countdown, moving GameManager._saveTime forward for each point it
 * grants. Pressing start first slides in the hero board, then checks heroes and energy before
 * loading the battle.
 */
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.Detectors;
using DarkTonic.MasterAudio;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class WindowStageController : MonoBehaviour
{
	public int idMap;
	/// <summary>
	/// Absolute index of the stage highlighted when the window opens; the stage within this map is
	/// this minus 12 * idMap.
	/// </summary>
	private int curKeyStageAll;
	/// <summary>
	/// Energy cost of the current stage in the current mode, set by SetTextMissionAndEnergy and
	/// used by the start checks and ReducEnergy.
	/// </summary>
	private int energyStg;

	public Transform content;
	public Transform pointParent;
	public SelectMapController _selectMap;
	public GameObject board;
	public GameObject board2;
	public GameObject board3;

	public GameObject btnStart;
	public GameObject EnergyOfHero;
	public GameObject bottleEnergy;
	public GameObject Collect;
	public GameObject NotCollect;
	public GameObject CupWin;
	public GameObject BGChe;
	private new GameObject tutorial;
	public GameObject boardMode;

	public GameObject[] systemMain;
	public GameObject[] TitleMissChallenge;
	public GameObject[] DesMissChallenge;

	public InfoStage _infoStage;
	public PickHero _pickhero;
	public Transform posCollect;

	public TextMissionGamePlay textMission;
	public Text textNameMap, textNumberEnergy, textTimeEnergy;

	public ScrollRect scrollHr, screoll;

	public Material _Gray;
	public Sprite[] arrowStages;
	public Sprite[] spriteMap;
	public Image ImageMap;
	public Image arrowStageUp, arrowStageDown;

	public Image clipCDEnergy;

	public GameObject[] Mode;

	private StageInfo _stageInfo;

	/// <summary>
	/// Seconds left until the next energy point; 300 is one five-minute period, which
	/// SetTextAndClipEnergy uses to fill the clock.
	/// </summary>
	private int timeCDEnergy = 60 * 3;
	/// <summary>
	/// Holds the twelve spawned stage objects in order, so slot i is stage i of this map.
	/// </summary>
	private GameObject[] arrStage = new GameObject[12];

	System.DateTime Timenow;
	GameObject Noti;
	GameObject _tut;

	private void OnEnable()
	{
		StartCoroutine(CheckEnergyCountDown());
	}

	IEnumerator CheckEnergyCountDown()
	{
		// Waits for the time-cheat check so that isCheatTime is up to date before any energy is
		// granted.
		yield return CheckTimeCheat();
		if ((int)GameManager.Tutorial > 5 && DetectedCheatController.isCheatTime == false)
		{
			Timenow = System.DateTime.Now;
			System.DateTime saveTime = System.DateTime.FromBinary(System.Convert.ToInt64((string)GameManager._saveTime));
			System.TimeSpan tsCDEnergy = Timenow - saveTime;
			// One energy point per full five minutes; for example, 12 min 30 s elapsed gives 2.
			int numberEnergy = (int)(tsCDEnergy.TotalMinutes / 5);

			System.TimeSpan savetsNumberEnergy = System.TimeSpan.FromMinutes(numberEnergy * 5);
			CDEnergyHero(numberEnergy);
			// Moves the saved time forward only by the periods already granted, so the 2 min 30 s
			// left over in the example still counts toward the next point.
			GameManager._saveTime = (saveTime + savetsNumberEnergy).ToBinary().ToString();

			// The Minutes field drops whole hours, but 60 is a multiple of 5, so Minutes % 5
			// matches the total: 300 - 30 - 60 * 2 = 150 seconds, shown as 2:30.
			timeCDEnergy = 60 * 5 - tsCDEnergy.Seconds - 60 * (tsCDEnergy.Minutes % 5);
			SetTextTimeCDEnergy();
		}
	}

	IEnumerator CheckTimeCheat()
	{
		// The flag is left as it is when there is no detector or a check is already running.
		if (CodeStage.AntiCheat.Detectors.TimeCheatingDetector.Instance != null && CodeStage.AntiCheat.Detectors.TimeCheatingDetector.Instance.IsCheckingForCheat == false)
		{
			yield return CodeStage.AntiCheat.Detectors.TimeCheatingDetector.Instance.ForceCheckEnumerator();
			if (CodeStage.AntiCheat.Detectors.TimeCheatingDetector.Instance != null)
			{
				if (CodeStage.AntiCheat.Detectors.TimeCheatingDetector.Instance.LastError == CodeStage.AntiCheat.Detectors.TimeCheatingDetector.ErrorKind.NoError)
				{
					DetectedCheatController.isCheatTime = false;
				}
				else
				{
					DetectedCheatController.isCheatTime = true;
				}
			}
			else
			{
				// A detector that disappears during the wait is treated the same as a failed
				// check.
				DetectedCheatController.isCheatTime = true;
			}
		}
	}

	private void Start()
	{
		// count drives the Size property; 6 maps to the top of the stage list when the scroll
		// tween runs.
		count = 6;
		SetCountBattle();
		AnimWhenStart();
		SetTextNameMap();
		// The mode change runs before the reset, so SetStartTextMission can still read the stage
		// picked earlier and reopen on it.
		if ((int)GameManager.indexPickStage >= 0)
		{
			OnclickChangeMode((int)GameManager.key_EasyHardHelll);
			GameManager.indexPickStage = -1; //reset
		}
		else
		{
			OnclickChangeMode(0);
		}
	}

	void SetCountBattle()
	{
		// Allows a third hero slot once easy progress reaches 24, and only raises it from 2.
		if ((int)GameManager.key_stageEasy >= 24 && (int)GameManager.maxHeroBattle == 2)
		{
			GameManager.maxHeroBattle = 3;
		}
	}

	void SetTextNameMap()
	{
		string[] _arrayNameMap = { "Lightka", "Fronticer", "Ennutrop", "Frozen", "Desitisen" };

		// idMap indexes both the five names and spriteMap, so it must be 0 to 4 and the two lists
		// must line up.
		textNameMap.text = _arrayNameMap[idMap];
		ImageMap.sprite = spriteMap[idMap];
	}

	public void OnclickChangeMode(int modeID)
	{
		boardMode.SetActive(false);
		switch (modeID)
		{
			case 0:
				GameManager.key_EasyHardHelll = 0;
				AfterClickMode();
				break;
			case 1:
				// Hard mode needs easy progress past this map and hard progress at least at its
				// first stage; for idMap 1 that is key_stageEasy >= 24 and key_stageHard >= 12. A
				// failed check keeps the old mode and does not rebuild the stages.
				if ((int)GameManager.key_stageEasy >= 12 * (idMap + 1))
				{
					if ((int)GameManager.key_stageHard < 12 * idMap)
					{
						ShowNotifice(10, 1);
					}
					else
					{
						GameManager.key_EasyHardHelll = 1;
						AfterClickMode();
					}
				}
				else
				{
					ShowNotifice(0, 1);
				}

				break;
			case 2:
				// Hell mode uses the same rule one level up: hard cleared past this map and hell
				// progress at least at its first stage.
				if ((int)GameManager.key_stageHard >= 12 * (idMap + 1))
				{
					if ((int)GameManager.key_stageHell < 12 * idMap)
					{
						ShowNotifice(10, 1);
					}
					else
					{
						GameManager.key_EasyHardHelll = 2;
						AfterClickMode();
					}
				}
				else
				{
					ShowNotifice(1, 1);
				}

				break;
		}
		// This runs even when the mode was refused, so the mission tab always resets to the first
		// entry.
		OnclickMissChallenge(0);
		SetImageMode();
	}

	void SetImageMode()
	{
		for (int i = 0; i < Mode.Length; i++)
		{
			if (i == (int)GameManager.key_EasyHardHelll)
			{
				Mode[i].SetActive(true);
			}
			else
			{
				Mode[i].SetActive(false);
			}
		}
	}

	public void OnclickBattle()
	{
		board3.SetActive(true);
	}

	public void OnPickMode()
	{
		boardMode.SetActive(true);
	}

	public void ShowNotifice(int type, int typeNoti)
	{
		// Only one notice is kept at a time; a new one replaces the old.
		if (Noti != null) Destroy(Noti);

		if (typeNoti == 0)
		{
			Noti = Instantiate(Resources.Load("SelectMap/NotificeToast")) as GameObject;
		}
		else
		{
			Noti = Instantiate(Resources.Load("SelectMap/Notifice")) as GameObject;
		}
		SetChild(Noti);
		// The toast's height is set after SetChild, because SetChild resets anchoredPosition to
		// zero.
		if (typeNoti == 0)
		{
			Noti.transform.GetComponent<RectTransform>().anchoredPosition = new Vector3(0f, 300f, 0f);
		}

		Noti.GetComponent<NotificeController>().typeNotifice = type;
	}

	public float Size
	{
		get
		{
			return count;
		}
		set
		{
			count = value;
			// count is a float, so the division gives a fraction; tweening count from 6 to 0 moves
			// the list from top (1) to bottom (0).
			screoll.verticalNormalizedPosition = count / 6;
		}
	}

	float a;
	float count;
	IEnumerator InstanceStage()
	{
		for (int i = 0; i < 12; i++)
		{
			var stageclone = Instantiate(Resources.Load("SelectMap/Stage")) as GameObject;
			arrStage[i] = stageclone;

			stageclone.transform.SetParent(content);
			stageclone.transform.localPosition = Vector3.zero;
			var stage = stageclone.GetComponent<StageController>();
			stage.idStage = i;
			stage.idMap = idMap;
			stage._window = this.gameObject;
			// When progress is inside this map and tutorial step 4 is not active, the current
			// stage is highlighted; for example, idMap 2 and curKeyStageAll 27 highlight slot 3.
			// Otherwise slot 0 is highlighted.
			if (curKeyStageAll < 12 * (idMap + 1) && (int)GameManager.Tutorial != 4)
			{
				if (i == curKeyStageAll - (12 * idMap))
				{
					stage.change();
				}
				else
				{
					stage.SetStage();
				}
			}
			else
			{
				if (i == 0)
				{
					stage.change();
				}
				else
				{
					stage.SetStage();
				}
			}
			// Spaces out the spawns by 0.05 s, so filling all twelve takes about 0.6 s.
			yield return new WaitForSeconds(0.05f);
		}

		// Scrolls down only when the current stage is in the lower half of this map (slots 6 to
		// 11).
		if (curKeyStageAll >= 6 + (12 * idMap) && curKeyStageAll < 12 * (idMap + 1))
		{
			DG.Tweening.DOTween.To(()=> count, x=> Size = x, 0, 0.2f).SetEase(Ease.Linear);
		}

		BGChe.SetActive(false);
		// Runs after all twelve slots are filled, because TutorialCup calls changeStage, which
		// reads every arrStage entry.
		progressTutorial();
	}

	void AfterClickMode()
	{
		DeleteChildContent();
		// Destroy takes effect at the end of the frame, so old and new stage objects briefly exist
		// side by side; the scroll is sent back to the top.
		screoll.verticalNormalizedPosition = 1;
		SetStartTextMission();
		// SetStartTextMission must run first, because SetBonusStage reads the GameManager.stage
		// value it sets.
		SetBonusStage();
		StartCoroutine(InstanceStage());
	}

	void DeleteChildContent()
	{
		foreach (Transform child in content)
		{
			Destroy(child.gameObject);
		}
	}

	void SetStartTextMission()
	{
		int indexPickStage = (int)GameManager.indexPickStage;
		int _idMap = indexPickStage / 12;
		// With no picked stage, or a picked stage on another map, the start is taken from this
		// mode's progress. Progress inside this map is used as is; progress past it falls back to
		// the map's first stage. For example, idMap 1 with key_stageEasy 30 gives stage 12, and
		// with 15 it gives 15.
		if (indexPickStage < 0 || _idMap != idMap)
		{
			switch ((int)GameManager.key_EasyHardHelll)
			{
				case 0:
					if ((int)GameManager.key_stageEasy < 12 * (idMap + 1))
					{
						GameManager.stage = GameManager.key_stageEasy;
					}
					else
					{
						GameManager.stage = 12 * idMap;
					}
					break;
				case 1:
					if ((int)GameManager.key_stageHard < 12 * (idMap + 1))
					{
						GameManager.stage = GameManager.key_stageHard;
					}
					else
					{
						GameManager.stage = 12 * idMap;
					}
					break;
				case 2:
					if ((int)GameManager.key_stageHell < 12 * (idMap + 1))
					{
						GameManager.stage = GameManager.key_stageHell;
					}
					else
					{
						GameManager.stage = 12 * idMap;
					}
					break;
			}
		}
		else
		{
			GameManager.stage = GameManager.indexPickStage;

		}
		curKeyStageAll = (int)GameManager.stage;
		SetTextMissionAndEnergy();
	}

	void SetTextMissionAndEnergy()
	{
		int _istage = (int)GameManager.stage;

		textMission.SetNameMission(_istage);
		textMission.SetTextChallenge(_istage,false);

		// The mode chooses which cost field of the stage info becomes energyStg.
		_stageInfo = DataController.GetStageInfoByIDStage(_istage);
		switch ((int)GameManager.key_EasyHardHelll)
		{
			case 0:
				energyStg = _stageInfo.energy;
				break;
			case 1:
				energyStg = _stageInfo.energyHard;
				break;
			case 2:
				energyStg = _stageInfo.energyHell;
				break;
		}
		textNumberEnergy.text = energyStg.ToString();
		SetInfoStage(_istage);
	}

	private void ChangeNativeSizeRecursively(Transform trans)
	{
		// Searches depth-first and resizes every object named imgMode, at any depth, to its
		// sprite's native size.
		if (trans.name.Equals("imgMode"))
		{
			trans.GetComponent<Image>().SetNativeSize();
		}
		foreach (Transform child in trans)
		{
			ChangeNativeSizeRecursively(child);
		}
	}

	void AnimWhenStart()
	{
		MasterAudio.PlaySound("UISFX", 1f, null, 0f, "openDialog", null, false, false);
		board.transform.DOLocalMoveX(-420, 0.5f).SetEase(Ease.OutBack, .8f);
		board2.transform.DOLocalMoveX(520, 0.5f).SetEase(Ease.OutBack, .8f);
		btnStart.transform.DOLocalMoveY(-386, 0.55f).SetEase(Ease.OutBack, .8f);
	}

	void AnimEnd()
	{
		board.transform.DOLocalMoveX(-1600, 0.25f).SetEase(Ease.Linear);
		board2.transform.DOLocalMoveX(1800, 0.25f).SetEase(Ease.Linear);
		// The window is destroyed only when the start-button tween completes, after the boards
		// have slid out.
		btnStart.transform.DOLocalMoveY(-766, 0.25f).SetEase(Ease.Linear).OnComplete(DestroyObject);
	}
	private void DestroyObject()
	{
		Destroy(this.gameObject);
	}
	void AnimWhenClickOn()
	{
		// Slides the stage boards off-screen and brings the hero board (board3) in.
		board.transform.DOLocalMoveX(-1600, 0.5f).SetEase(Ease.OutBack, .8f);
		board2.transform.DOLocalMoveX(1600, 0.5f).SetEase(Ease.OutBack, .8f);
		board3.transform.DOLocalMoveX(-280, 0.5f).SetEase(Ease.OutBack, .8f);
	}

	void AnimWhenClickOut()
	{
		board.transform.DOLocalMoveX(-420, 0.5f).SetEase(Ease.OutBack, .8f);
		board2.transform.DOLocalMoveX(520, 0.5f).SetEase(Ease.OutBack, .8f);
		board3.transform.DOLocalMoveX(-1800, 0.5f).SetEase(Ease.OutBack, .8f);
	}

	void progressTutorial()
	{
		// Tutorial steps 1, 5 and 6 focus the start button, and step 4 focuses the bonus cup;
		// other steps do nothing here.
		if ((int)GameManager.Tutorial == 1 || (int)GameManager.Tutorial == 5 || (int)GameManager.Tutorial == 6)
		{
			TutorialStart();
		}
		else if ((int)GameManager.Tutorial == 4)
		{
			TutorialCup();
		}
	}

	/// <summary>
	/// Spawns a tutorial text under pointParent and keeps it in _tut for the caller; the third
	/// argument sets the horizontal anchored position.
	/// </summary>
	void Tuttext(int idtext, int idImage, float y)
	{
		_tut = Instantiate(Resources.Load("TutorialSweetDream")) as GameObject;
		_tut.GetComponent<TutorialText>().SettextAndImage(idtext, idImage);
		_tut.transform.SetParent(pointParent);
		_tut.transform.localScale = Vector3.one;
		_tut.GetComponent<RectTransform>().anchoredPosition = new Vector2(y, 0);
	}
	public void BtnCollectAndCupBack()
	{
		// Selects slot 1, then returns Collect and CupWin from the tutorial overlay to posCollect
		// at the sibling order they had before.
		changeStage(1);
		Collect.transform.SetParent(posCollect);
		Collect.transform.SetSiblingIndex(0);
		CupWin.transform.SetParent(posCollect);
		CupWin.transform.SetSiblingIndex(2);
	}

	public void TutorialStart()
	{
		// Clears any earlier tutorial text and overlay so that only one is on screen.
		if (_tut != null)
		{
			_tut.GetComponent<TutorialText>().DestroyAll();
		}
		if (tutorial != null)
		{
			Destroy(tutorial);
		}
		tutorial = Instantiate(Resources.Load("Tutorial")) as GameObject;
		tutorial.transform.SetParent(pointParent);
		tutorial.transform.localScale = Vector3.one;
		tutorial.transform.position = btnStart.transform.position;
		tutorial.GetComponent<TutorialController>()._Object = this.gameObject;
		tutorial.GetComponent<TutorialController>().Image.gameObject.SetActive(false);
		// The start button is moved into the overlay so it sits above it and can be pressed;
		// BtnStartComback moves it back.
		btnStart.transform.SetParent(tutorial.transform);
		btnStart.transform.SetSiblingIndex(1);
		btnStart.GetComponent<Button>().onClick.AddListener(() => { tutorial.GetComponent<TutorialController>().OnclickHandTutorial(); });
		// Step 1 moves the text's HideText and Condition objects into the overlay, while other
		// steps nest the whole text in it.
		if ((int)GameManager.Tutorial == 1)
		{
			tutorial.GetComponent<TutorialController>().HideHand();
			Tuttext(5, 2, 0);
			var scrip = _tut.GetComponent<TutorialText>();
			scrip._Object = tutorial;
			scrip.HideText.transform.SetParent(tutorial.transform);
			scrip.HideText.transform.SetSiblingIndex(3);
			scrip.Condition.transform.SetParent(tutorial.transform);
			scrip.Condition.transform.SetSiblingIndex(1);
		}
		else
		{
			Tuttext(5, -1, 0);
			_tut.transform.SetParent(tutorial.transform);
			_tut.transform.SetSiblingIndex(1);
		}
	}

	public void TutorialCup()
	{
		// Highlights the map's first slot before the cup is shown.
		changeStage(0);
		tutorial = Instantiate(Resources.Load("Tutorial")) as GameObject;
		tutorial.transform.SetParent(pointParent);
		tutorial.transform.localScale = Vector3.one;
		tutorial.transform.position = Collect.transform.position;
		tutorial.GetComponent<TutorialController>()._Object = this.gameObject;
		tutorial.GetComponent<TutorialController>().Image.gameObject.SetActive(false);
		// Collect and CupWin are moved into the overlay at sibling indexes 1 and 2;
		// BtnCollectAndCupBack puts them back.
		Collect.transform.SetParent(tutorial.transform);
		Collect.transform.SetSiblingIndex(1);
		Collect.GetComponentInChildren<Button>().onClick.AddListener(() => { tutorial.GetComponent<TutorialController>().OnclickHandTutorial(); });
		CupWin.transform.SetParent(tutorial.transform);
		CupWin.transform.SetSiblingIndex(2);
		tutorial.GetComponent<TutorialController>().HideHand();
		Tuttext(10, 2, 80);
		var scrip = _tut.GetComponent<TutorialText>();
		scrip._Object = tutorial;
		scrip.HideText.transform.SetParent(tutorial.transform);
		scrip.HideText.transform.SetSiblingIndex(3);
		scrip.Condition.transform.SetParent(tutorial.transform);
		scrip.Condition.transform.SetSiblingIndex(1);
	}
	
	public void TutorialEnergy()
	{
		board.transform.DOLocalMoveX(-1600, 0.5f).SetEase(Ease.OutBack, .8f);
		board2.transform.DOLocalMoveX(1600, 0.5f).SetEase(Ease.OutBack, .8f);
		var pos = board3.GetComponent<RectTransform>().anchoredPosition;
		// Places the hero board at its open spot at once instead of tweening it, and horizontal
		// scrolling is turned off for this step.
		board3.GetComponent<RectTransform>().anchoredPosition = new Vector2(-280 , pos.y);
		scrollHr.horizontal = false;
		if (_tut != null)
		{
			_tut.GetComponent<TutorialText>().DestroyAll();
		}
		tutorial = Instantiate(Resources.Load("Tutorial")) as GameObject;
		tutorial.transform.SetParent(pointParent);
		tutorial.transform.localScale = Vector3.one;
		tutorial.GetComponent<TutorialController>()._Object = this.gameObject;
		tutorial.GetComponent<TutorialController>().Image.gameObject.SetActive(false);
		tutorial.GetComponent<TutorialController>().HideHand();
		Tuttext(38, 0, 0);
		var scrip = _tut.GetComponent<TutorialText>();
		scrip._Object = tutorial;
		// The hero energy panel is lifted into the overlay; EnergyComeBack returns it to board3.
		EnergyOfHero.transform.SetParent(tutorial.transform);
		EnergyOfHero.transform.SetSiblingIndex(3);
		scrip.HideText.transform.SetParent(tutorial.transform);
		scrip.HideText.transform.SetSiblingIndex(3);
		scrip.Condition.transform.SetParent(tutorial.transform);
		scrip.Condition.transform.SetSiblingIndex(1);
		scrip._windowStage = this.gameObject;
	}
	public void EnergyComeBack()
	{
		EnergyOfHero.transform.SetParent(board3.transform);
		EnergyOfHero.transform.SetSiblingIndex(0);

		// Needs the overlay made by TutorialEnergy; the bottle moves into it, and the energy
		// countdown starts for the first time.
		bottleEnergy.transform.SetParent(tutorial.transform);
		bottleEnergy.transform.SetSiblingIndex(5);
		RunTimeInvokeEnergy();
	}

	public void PotionEnergyComeBack()
	{
		bottleEnergy.transform.SetParent(this.transform);
	}
	public void BtnStartComback()
	{
		btnStart.transform.SetParent(this.transform);
	}

	public void OnValueScrollChange(Vector2 valueChange)
	{
		// A y of 1 is the top and 0 is the bottom; sprite 0 marks the arrow for the end already
		// reached, and sprite 1 marks an arrow that can still scroll.
		if (valueChange.y >= 1)
		{
			arrowStageUp.sprite = arrowStages[0];
		}
		else
		{
			arrowStageUp.sprite = arrowStages[1];
		}

		if (valueChange.y <= 0)
		{
			arrowStageDown.sprite = arrowStages[0];
		}
		else
		{
			arrowStageDown.sprite = arrowStages[1];
		}
	}

	public void OnValueScrollHeroChange(Vector2 valueChange)
	{

	}

	public void OnclickReceiveBonusStage()
	{
		boardMode.SetActive(false);
		int stageID = (int)GameManager.stage;
		GameObject collectCup = Instantiate(Resources.Load("SelectMap/CollectCup")) as GameObject;
		SetChild(collectCup);
		CupWin.SetActive(false);
		collectCup.GetComponent<CollectCup>()._WindowStage = this.gameObject;
		collectCup.GetComponent<CollectCup>().curstage = stageID;
		// The cup popup gets this window, the stage index and its info so it can call
		// AfterCollectBonus when done.
		collectCup.GetComponent<CollectCup>()._stageInfo = _stageInfo;
	}

	/// <summary>
	/// When Click Collect In Cup, Call this function
	/// </summary>
	public void AfterCollectBonus()
	{
		SetBonusStage();
		SetMissionSystem();
		SetNotiCup();
		if ((int)GameManager.Tutorial == 5)
		{
			TutorialEnergy();
		}
	}

	void SetNotiCup()
	{
		// Null slots are skipped, because stages may still be spawning when a bonus is collected.
		for (int i = 0; i < 12; i++)
		{
			if (arrStage[i] != null)
			{
				arrStage[i].GetComponent<StageController>().SetNotiCup();
			}
		}
	}

	void SetMissionSystem()
	{
		// Reports one count of mission 49 to the event system.
		EventManager.TriggerEvent("MissionSystem", 49, 1);
	}

	public void OnclickBack()
	{
		MasterAudio.PlaySound("UISFX", 1f, null, 0f, "openDialog", null, false, false);
		if (_selectMap != null)
		{
			_selectMap.CanClick();
		}
		// The window destroys itself when the slide-out finishes.
		AnimEnd();
	}
	public void OnclickClosePickHero()
	{	
		// Resets so that the next start press opens the hero board again instead of launching the
		// battle.
		numberStart = 0;
		AnimWhenClickOut();
	}

	/// <summary>
	/// 0 means the hero board has not been opened since the last close; the next start press opens
	/// it.
	/// </summary>
	int numberStart = 0;

	public void OnclickStart()
	{
		// Stage indexes from 60 up cannot start and show notice 2.
		if ((int)GameManager.stage < 60)
		{
			boardMode.SetActive(false);
			// Before tutorial step 8, the first press skips the hero board and goes straight to
			// the checks.
			if (numberStart == 0 && (int)GameManager.Tutorial >= 8)
			{
				ClickStartFirstTime();
			}
			else
			{
				// With no hero picked, the picker opens on slot 0.
				if (checkListHero() == 0)
				{
					_pickhero.OnclickHero(0);
				}
				else
				{
					if (checkEnergyListHero())
					{
						var heroINFO = DataController.GetHeroByID(idHeroNotEnoughEnergy);
						var heroStat = DataController.GetStatHeroByID(idHeroNotEnoughEnergy);
						// Missing energy is the hero's cap minus its current energy, and bottles
						// are counted with integer division: a gap of 12 gives 12 / 5 = 2 plus (12
						// % 5) / 5 = 0, so 2.
						int numberBottle = (int)heroStat.curEnergy + ((int)heroStat.iEnergy * (GameManager.levelHero[idHeroNotEnoughEnergy] - 1)) - (int)heroINFO.energy;
						numberBottle = numberBottle / 5 + numberBottle % 5 / 5;
						// If enough bottles are held, the player is asked to use them; otherwise
						// the shop opens.
						if ((int)GameManager.totalEnergy >= numberBottle)
						{
							ShowUIQuestionEnergy(heroINFO, heroStat, numberBottle);
						}
						else
						{
							ShowShop();
						}
					}
					else
					{
						// Energy is deducted only after every selected hero has passed the check,
						// just before the loading scene.
						ReducEnergy();
						GameManager.indexLoading = 1;
						SceneManager.LoadScene("Loading");
					}
				}
			}
		}
		else
		{
			ShowNotifice(2, 1);
		}
	}

	private void ClickStartFirstTime()
	{
		numberStart = 1;
		AnimWhenClickOn();
	}	

	void ShowUIQuestionEnergy(HeroInfo _hrI, HeroStat _hrS, int numberBottle)
	{
		GameObject notifice = Instantiate(Resources.Load("SelectMap/NotificeEnergy")) as GameObject;
		NotificeEnergy NEn = notifice.GetComponent<NotificeEnergy>();
		NEn.windowStageCon = this.GetComponent<WindowStageController>();
		NEn.idHr = idHeroNotEnoughEnergy;
		NEn.numberBottle = numberBottle;
		NEn._hrInfo = _hrI;
		NEn._hrStat = _hrS;
		SetChild(notifice);
	}

	void ShowShop()
	{
		GameObject shop = Instantiate(Resources.Load("SelectMap/systemShop")) as GameObject;
		shop.GetComponent<SystemShopController>().pointParent = pointParent;
		SetChild(shop);
	}

	public void OnclickMissChallenge(int idMC)
	{
		bool _isTurnOn = false;
		// The challenge tab (1) is not available in easy mode; a toast shows and the tabs stay as
		// they are.
		if (idMC == 1 && (int)GameManager.key_EasyHardHelll == 0)
		{
			_isTurnOn = true;
			ShowNotifice(19, 0);
		}

		if (!_isTurnOn)
		{
			// The chosen title is enlarged and cannot be clicked again, and its description is
			// shown; DesMissChallenge must be at least as long as TitleMissChallenge.
			for (int i = 0; i < TitleMissChallenge.Length; i++)
			{
				if (i == idMC)
				{
					TitleMissChallenge[i].GetComponent<Image>().raycastTarget = false;
					TitleMissChallenge[i].transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
					DesMissChallenge[i].SetActive(true);
				}
				else
				{
					TitleMissChallenge[i].GetComponent<Image>().raycastTarget = true;
					TitleMissChallenge[i].transform.localScale = Vector3.one;
					DesMissChallenge[i].SetActive(false);
				}
			}
		}
	}

	void SetBonusStage()
	{
		int key_stage = (int)GameManager.stage;
		switch ((int)GameManager.key_EasyHardHelll)
		{
			case 0:
				// Fewer than 5 stars hides the cup. With 5 or more, the cup shows; a bonus flag of
				// 1 hides Collect and lowers the cup to y 40, otherwise Collect shows and the cup
				// sits at y 100. The three modes differ only in which star and bonus arrays they
				// read.
				if (GameManager.key_starEasy[key_stage] < 5)
				{
					NotCollect.SetActive(true);
					Collect.SetActive(false);
					CupWin.SetActive(false);
				}
				else
				{
					CupWin.SetActive(true);
					if (GameManager.bonusEasy[key_stage] == 1)
					{
						Collect.SetActive(false);
						CupWin.GetComponent<RectTransform>().anchoredPosition = new Vector2(-8, 40);
					}
					else
					{
						Collect.SetActive(true);
						CupWin.GetComponent<RectTransform>().anchoredPosition = new Vector2(-8, 100);
					}

					NotCollect.SetActive(false);
				}
				break;
			case 1:
				if (GameManager.key_starHard[key_stage] < 5)
				{
					NotCollect.SetActive(true);
					Collect.SetActive(false);
					CupWin.SetActive(false);
				}
				else
				{
					CupWin.SetActive(true);
					if (GameManager.bonusHard[key_stage] == 1)
					{
						Collect.SetActive(false);
						CupWin.GetComponent<RectTransform>().anchoredPosition = new Vector2(-8, 40);
					}
					else
					{
						Collect.SetActive(true);
						CupWin.GetComponent<RectTransform>().anchoredPosition = new Vector2(-8, 100);
					}

					NotCollect.SetActive(false);
				}
				break;
			case 2:
				if (GameManager.key_starHell[key_stage] < 5)
				{
					NotCollect.SetActive(true);
					Collect.SetActive(false);
					CupWin.SetActive(false);
				}
				else
				{
					CupWin.SetActive(true);
					if (GameManager.bonusHell[key_stage] == 1)
					{
						Collect.SetActive(false);
						CupWin.GetComponent<RectTransform>().anchoredPosition = new Vector2(-8, 40);
					}
					else
					{
						Collect.SetActive(true);
						CupWin.GetComponent<RectTransform>().anchoredPosition = new Vector2(-8, 100);
					}

					NotCollect.SetActive(false);
				}
				break;
		}
	}

	public void OnclickModify()
	{
		boardMode.SetActive(false);
		GameObject system = Instantiate(systemMain[0]);
		system.GetComponent<SystemHeroController>().pointParent = pointParent;
		system.GetComponent<SystemHeroController>()._windowStage = this.gameObject;
		SetChild(system);
	}

	void SetChild(GameObject child)
	{
		child.transform.SetParent(pointParent);
		child.transform.localScale = Vector3.one;
		child.transform.localPosition = Vector3.zero;
		// Makes the new UI object fill pointParent's pivot area; objects with an Image are then
		// resized to their sprite's native size. The object must have a RectTransform.
		child.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
		child.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
		if (child.GetComponent<Image>() != null)
		{
			child.GetComponent<Image>().SetNativeSize();
		}
	}

	public void changeStage(int idS)
	{
		boardMode.SetActive(false);
		// idS is a slot within this map (0 to 11), and every arrStage slot must already be filled.
		for (int i = 0; i < 12; i++)
		{
			if (i == idS)
			{
				arrStage[i].GetComponent<StageController>().change();
			}
			else
			{
				arrStage[i].GetComponent<StageController>().SetStage();
			}
		}
		// Mission text, energy cost and bonus cup are refreshed from GameManager.stage in that
		// order.
		SetTextMissionAndEnergy();
		SetBonusStage();
	}

	void SetInfoStage(int _stg)
	{
		_infoStage.SetDataStage(_stg);
	}

	int idHeroNotEnoughEnergy;
	/// <summary>
	/// Counts filled battle slots; -1 marks an empty slot.
	/// </summary>
	int checkListHero()
	{
		int cout = 0;
		for (int i = 0; i < GameManager.heroesBattle.Length; i++)
		{
			if (GameManager.heroesBattle[i] != -1)
			{
				cout++;
			}
		}
		return cout;
	}

	/// <summary>
	/// Returns true when a selected hero has less energy than energyStg, and stores the first such
	/// hero in idHeroNotEnoughEnergy for OnclickStart.
	/// </summary>
	bool checkEnergyListHero()
	{
		bool _enoughEnergy = false;
		for (int i = 0; i < GameManager.heroesBattle.Length; i++)
		{
			if (GameManager.heroesBattle[i] != -1)
			{
				HeroInfo heroInfo = DataController.GetHeroByID(GameManager.heroesBattle[i]);

				if (heroInfo.energy < energyStg)
				{
					idHeroNotEnoughEnergy = GameManager.heroesBattle[i];
					_enoughEnergy = true;
					break;
				}
			}
		}
		return _enoughEnergy;
	}

	void ReducEnergy()
	{
		for (int i = 0; i < GameManager.heroesBattle.Length; i++)
		{
			if (GameManager.heroesBattle[i] != -1)
			{
				HeroInfo heroInfo = DataController.GetHeroByID(GameManager.heroesBattle[i]);
				// The energy cost is subtracted from each selected hero.
				heroInfo.energy = heroInfo.energy - energyStg;
			}
		}
	}

	void SetTextTimeCDEnergy()
	{
		if ((int)GameManager.Tutorial > 5)
		{
			RunTimeInvokeEnergy();
		}
		else if ((int)GameManager.Tutorial == 5)
		{
			timeCDEnergy = 3;
			SetTextAndClipEnergy();
		}

	}

	void RunTimeInvokeEnergy()
	{
		// Cancelling first prevents extra repeating timers, which would count down several times
		// per second.
		CancelInvoke("RunTimeSingleEnergy");
		InvokeRepeating("RunTimeSingleEnergy", 0f, 1.0f);
	}

	void RunTimeSingleEnergy()
	{
		timeCDEnergy--;
		if (timeCDEnergy <= 0)
		{
			// Each finished period starts a new 300 s wait, moves the saved time forward by 5
			// minutes to match and grants one point, so the next OnEnable does not count it again.
			timeCDEnergy = 60 * 5;
			System.TimeSpan savetsCDEnergy = new System.TimeSpan(0, 5, 0);
			System.DateTime saveTime = System.DateTime.FromBinary(System.Convert.ToInt64((string)GameManager._saveTime));
			GameManager._saveTime = (saveTime + savetsCDEnergy).ToBinary().ToString();
			CDEnergyHero(1);
		}
		SetTextAndClipEnergy();
	}

	void SetTextAndClipEnergy()
	{
		// Formats m:ss with a padded zero; 125 seconds shows 2:05 with fill (300 - 125) / 300,
		// about 0.58.
		if (timeCDEnergy % 60 < 10)
		{
			textTimeEnergy.text = timeCDEnergy / 60 + ":0" + timeCDEnergy % 60;
		}
		else
		{
			textTimeEnergy.text = timeCDEnergy / 60 + ":" + timeCDEnergy % 60;
		}
		clipCDEnergy.fillAmount = (300 - timeCDEnergy) / 300f;
	}


	void CDEnergyHero(int _numberEnergy)
	{
		// Uses the loop index as the hero id, so ids are taken to run from 0 to Count - 1. Heroes
		// at level 0 are skipped.
		for (int i = 0; i < DataController.ListHeroInfo.Count; i++)
		{
			HeroInfo hr = DataController.GetHeroByID(i);
			HeroStat hrStat = DataController.GetStatHeroByID(i);
			if (GameManager.levelHero[i] > 0)
			{
				hr.energy += _numberEnergy;
				// The cap is curEnergy + iEnergy * (level - 1); for example, 20, 2 and level 3
				// give 24.
				if (hr.energy > hrStat.curEnergy + (hrStat.iEnergy * (GameManager.levelHero[i] - 1)))
				{
					hr.energy = (int)hrStat.curEnergy + ((int)hrStat.iEnergy * (GameManager.levelHero[i] - 1));
				}

			}
		}
		SetTextEnergyHero();
	}

	public void SetAnimAndPosAnim()
	{
		_pickhero.SetAnimAndPosAnim();
	}

	public void SetTextEnergyHero()
	{
		_pickhero.SetTextEnergyHero();
	}
}
