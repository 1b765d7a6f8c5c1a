/*
 * Runs the shop's reward timers: a gold mine on a 4-hour cycle and soul, small-gem and big-gem
 * mines on 24-hour cycles. OnEnable rebuilds each remaining count from a binary DateTime saved in
 * GameManager, then RunTimeSingle ticks the counters once a second, updating fill images and
 * H:MM:SS labels. The three non-gold mines tick only after being bought, which is stored as a day
 * string other than "0". A claim first waits for a time-cheat check, and only if it passes does
 * ReceiveBonus reset that timer's saved start (adding coins for gold).
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using Spine.Unity;
using UnityEngine.UI;
using CodeStage.AntiCheat.Detectors;
using System.Collections.Generic;

public class ShopFacility : MonoBehaviour {
	/// <summary>
	/// Seconds left before gold can be claimed; 14400 s is 4 hours, and OnEnable overwrites it.
	/// </summary>
	int timeCDGold = 14400;
	public Text _textTimeGold;
	public Text _textTimeSoul;
	public Text _textTimeSmallGem;
	public Text _textTimeBigGem;

	public GameObject InActiveBigGem;
	public GameObject ActiveBigGem;
	public GameObject InActiveSmallGem;
	public GameObject ActiveSmallGem;
	public GameObject InActiveSoul;
	public GameObject ActiveSoul;
	public Image ClipTimeGold;
	public Image ClipTimeSoul;
	public Image ClipTimeSmallGem;
	public Image ClipTimeBigGem;

	/// <summary>
	/// True once the matching mine is bought; RunTimeSingle skips ticking a mine while this is
	/// false.
	/// </summary>
	bool isTimeSoul;
	bool isTimeSmallGem;
	bool isTimeBigGem;
	System.DateTime Timenow;
	int _timeCDSmallGem;
	int _timeCDBigGem;
	int _timeCDSoul;

	/// <summary>
	/// Set when a counter reaches zero; the click handlers ignore claims until it is true and
	/// ReceiveBonus clears it.
	/// </summary>
	bool isReceiveGold;
	bool isReceiveSmallGem;
	bool isReceiveBigGem;
	bool isReceiveSoul;
	/// <summary>
	/// Written by CheckTimeCheat and read by CheckCheat after the check finishes.
	/// </summary>
	bool isTimeCheating;
	void OnEnable() {
		Timenow = System.DateTime.Now;
		//gold
		System.DateTime SaveTime = System.DateTime.FromBinary(System.Convert.ToInt64(GameManager._saveTimeGoldMine));
		System.TimeSpan Elapsed =  Timenow - SaveTime;
		// Saved one hour ago gives 14400 - 3600 = 10800. If more than a cycle has passed the value
		// goes negative, and the first tick clamps it to 0 and marks it ready.
		timeCDGold = 14400 - (int)Elapsed.TotalSeconds;
		//g small
		System.DateTime SaveTimeSmallGem = System.DateTime.FromBinary(System.Convert.ToInt64(GameManager._saveTimeSmallGemMine));
		System.TimeSpan ElapsedSmallGem =  Timenow - SaveTimeSmallGem;
		_timeCDSmallGem = 86400 - (int)ElapsedSmallGem.TotalSeconds;
		//g big
		System.DateTime SaveTimeBigGem = System.DateTime.FromBinary(System.Convert.ToInt64(GameManager._saveTimeBigGemMine));
		System.TimeSpan ElapsedBigGem =  Timenow - SaveTimeBigGem;
		_timeCDBigGem = 86400 - (int)ElapsedBigGem.TotalSeconds;
		//soul
		System.DateTime SaveTimeSoul = System.DateTime.FromBinary(System.Convert.ToInt64(GameManager._saveTimeSoulMine));
		System.TimeSpan ElapsedSoul =  Timenow - SaveTimeSoul;
		_timeCDSoul = 86400 - (int)ElapsedSoul.TotalSeconds;
		this.RunTimeInvoke ();
	}

	void Start()
	{
		this.SetSoulMine ();
		this.SetSmallGemMine ();
		this.SetBigGemMine ();

	}

	void RunTimeInvoke(){
		// Cancelling first means enabling again restarts the repeating call instead of adding a
		// second one that would count down twice per second.
		CancelInvoke ("RunTimeSingle");
		InvokeRepeating ("RunTimeSingle", 0, 1);
	}

	void RunTimeSingle()
	{
		// Decrementing before the check lets the same tick both show 0:00:00 and mark the reward
		// ready.
		timeCDGold -- ;
		if (timeCDGold <= 0) {
			timeCDGold = 0;
			isReceiveGold = true;
		}
		this.SetClipGold ();
		this.SetTextTime (_textTimeGold, timeCDGold);
		if (isTimeSmallGem) {
			_timeCDSmallGem --;
			if (_timeCDSmallGem <= 0) {
				_timeCDSmallGem = 0;
				isReceiveSmallGem = true;
			}
			this.SetClipGem ();
			this.SetTextTime (_textTimeSmallGem, _timeCDSmallGem);
		}
		if (isTimeBigGem) {
			_timeCDBigGem --;
			if (_timeCDBigGem <= 0) {
				_timeCDBigGem = 0;
				isReceiveBigGem = true;
			}
			this.SetClipBigGem ();
			this.SetTextTime (_textTimeBigGem, _timeCDBigGem);
		}
		if (isTimeSoul) {
			_timeCDSoul--;
			if (_timeCDSoul <= 0) {
				_timeCDSoul = 0;
				isReceiveSoul = true;
			}
			this.SetClipSoul ();
			this.SetTextTime (_textTimeSoul, _timeCDSoul);
		}
	}
	void SetClipGold()
	{
		// With 10800 seconds left the fill is 1 - 0.75 = 0.25.
		ClipTimeGold.fillAmount = 1 - timeCDGold / 14400f;
	}
	void SetClipGem()
	{
		ClipTimeSmallGem.fillAmount = 1 - _timeCDSmallGem / 86400f;
	}
	void SetClipBigGem()
	{
		ClipTimeBigGem.fillAmount = 1 - _timeCDBigGem / 86400f;
	}
	void SetClipSoul()
	{
		ClipTimeSoul.fillAmount = 1 - _timeCDSoul / 86400f;
	}
	void SetTextTime(Text _textTime,int timeCD)
	{
		
		// 3725 seconds gives 1:02:05; hours are not wrapped, so a full day shows 24:00:00.
		int seconds = timeCD % 60;
		int minutes = (timeCD / 60) % 60;
		int hours = (timeCD / 3600);
		_textTime.text = string.Format ("{0:0}:{1:00}:{2:00}",hours,minutes,seconds);
	}
	public void OnclickReceiveGold()
	{
		if (isReceiveGold) {
			// Type codes match ReceiveBonus: 0 gold, 2 soul, 3 small gem, 4 big gem.
			StartCoroutine (CheckCheat (0));
		}
	}
	public void OnclickReceiveGemSmall()
	{
		if (isReceiveSmallGem) {
			StartCoroutine (CheckCheat (3));
		}
	}
	public void OnclickReceiveGemBig()
	{
		if (isReceiveBigGem) {
			StartCoroutine (CheckCheat (4));
		}
	}
	public void OnclickReceiveSoul()
	{
		if (isReceiveSoul) {
			StartCoroutine (CheckCheat (2));
		}
	}
		
	void SetSoulMine()
	{
		// Only the exact string "0" counts as not bought; any other value starts ticking.
		if (GameManager._saveDaySoul == "0") {
			isTimeSoul = false;
			ActiveSoul.SetActive (false);
			InActiveSoul.SetActive (true);
		} else {
			isTimeSoul = true;
			ActiveSoul.SetActive (true);
			InActiveSoul.SetActive (false);
		}
	}
	void SetSmallGemMine()
	{
		if (GameManager._saveDaySmallGemMine == "0") {
			isTimeSmallGem = false;
			ActiveSmallGem.SetActive (false);
			InActiveSmallGem.SetActive (true);
		} else {
			isTimeSmallGem = true;
			ActiveSmallGem.SetActive (true);
			InActiveSmallGem.SetActive (false);
		}
	}
	void SetBigGemMine()
	{
		if (GameManager._saveDayBigGemMine == "0") {
			isTimeBigGem = false;
			ActiveBigGem.SetActive (false);
			InActiveBigGem.SetActive (true);
		} else {
			isTimeBigGem = true;
			ActiveBigGem.SetActive (true);
			InActiveBigGem.SetActive (false);
		}
	}


	public void OnclickBuySoulMine()
	{
		// Only the purchase flag changes; the countdown keeps the value OnEnable derived from the
		// mine's own saved time.
		GameManager._saveDaySoul = System.DateTime.Now.ToBinary().ToString();
		this.SetSoulMine ();
	}
	public void OnclickBuySmallGemMine()
	{
		GameManager._saveDaySmallGemMine = System.DateTime.Now.ToBinary().ToString();
		this.SetSmallGemMine ();
	}
	public void OnclickBuyBigGemMine()
	{
		GameManager._saveDayBigGemMine = System.DateTime.Now.ToBinary().ToString();
		this.SetBigGemMine ();
	}
	IEnumerator CheckCheat(int _type) // nhan thưởng
	{
		// Waiting here makes isTimeCheating current before the decision below.
		yield return CheckTimeCheat ();
		if(!isTimeCheating){
			ReceiveBonus (_type);
		} else {
			//NOTICE
			AdsVideoController.singleton.ShowNotifice("Cannot connect Server", 1, 0,transform);
		}
	}
	IEnumerator CheckTimeCheat()
	{
		// A check already running (a second tap) counts as cheating, so only the tap that started it is paid.
		if (TimeCheatingDetector.Instance != null && TimeCheatingDetector.Instance.IsCheckingForCheat) {
			isTimeCheating = true;
		} else if (TimeCheatingDetector.Instance != null) {
			yield return TimeCheatingDetector.Instance.ForceCheckEnumerator ();
			// The detector can be gone once the wait ends; that case is treated as cheating.
			if (TimeCheatingDetector.Instance != null) {
				if (TimeCheatingDetector.Instance.LastError != TimeCheatingDetector.ErrorKind.NoError) {
					// cheater or timer changed to much
					isTimeCheating = true;
				} else {
					
					isTimeCheating = false;
				}
			} else {
				
				isTimeCheating = true;
			}
		}

	}
	void ReceiveBonus(int _type) // nhan thưởng
	{
		switch (_type) {
		case 0:
			GameManager.totalCoin += 1000;
			// Restarts the gold cycle from now and saves now as its new start.
			timeCDGold = 14400;
			isReceiveGold = false;
			GameManager._saveTimeGoldMine = System.DateTime.Now.ToBinary().ToString();
			break;
		// Type 1 has no effect.
		case 1:

			break;
		case 2:
			SetTimeNew (ref GameManager._saveTimeSoulMine, ref _timeCDSoul);
			isReceiveSoul = false;
			break;
		case 3:
			SetTimeNew (ref GameManager._saveTimeSmallGemMine, ref _timeCDSmallGem);
			isReceiveSmallGem = false;
			break;
		case 4:
			SetTimeNew (ref GameManager._saveTimeBigGemMine, ref _timeCDBigGem);
			isReceiveBigGem = false;
			break;
		}
	}
	void SetTimeNew(ref string timeSave,ref int _timecd)
	{
		
		System.DateTime current = System.DateTime.Now;
		System.DateTime SaveTimeSoul = System.DateTime.FromBinary(System.Convert.ToInt64(timeSave));
		System.TimeSpan ElapsedSoul =  current - SaveTimeSoul;
		// Elapsed time is rounded down to whole 12-hour blocks: 30 h 15 m elapsed gives 30 / 12 *
		// 12 = 24 hours.
		System.TimeSpan mod = System.TimeSpan.FromHours((int)ElapsedSoul.TotalHours/12 *12);
	         
		// The saved start moves forward by only those blocks, so any partial block carries into
		// the next cycle.
		timeSave = (SaveTimeSoul + mod).ToBinary().ToString();
		// Continuing the example, the leftover is 6 h 15 m = 22500 s (plus seconds), leaving 86400
		// - 22500 = 63900 s on the counter.
		_timecd = 86400 - (((int)ElapsedSoul.TotalHours % 12 ) * 3600 + ElapsedSoul.Minutes *60 + ElapsedSoul.Seconds );
	}


}
