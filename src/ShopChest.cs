/*
 * Chest shop board: OnclickOpenChest stores idChest and fills the board, then an open button
 * checks currency and bag room, deducts the cost and spawns an OpenChest prefab carrying idChest
 * and numberBuy. Chests 0 to 6 cost gems for one or ten opens, while chest 7 uses the red-item
 * button and costs 9999 stones. Each open fires two MissionSystem events.
 */
using UnityEngine;
using DG.Tweening;
using Spine.Unity;
using UnityEngine.UI;

public class ShopChest : MonoBehaviour {
	public GameObject InfoChest;
	public GameObject btnOneTen;
	public GameObject btnRedItem;
	public Text nameChest;
	public Text textPriceChestOne;
	public Text textPriceChestTen;
	public Text DesChest;
	public Text BonusChest;
	public SkeletonGraphic _skeletonChest;
	int idChest;
	public SystemShopController _ShopCon;
	/// <summary>
	/// Gem prices per chest id; the ten-open price is nine single prices, e.g. chest 1 costs 20
	/// once or 180 for ten.
	/// </summary>
	int[] priceChestOne = new int[]{
		0,20,40,80,120,160,200,10000
	};

	int[] priceChestTen = new int[]{
		0,180,360,720,1080,1440,1800,10000
	};
	int numberBuy;

	public void OnclickOpenChest(int idC)
	{
		idChest = idC;
		this.InfoChest.SetActive (true);
		this.SetInfoBoardChest ();
	}

	void SetInfoBoardChest()
	{
		nameChest.text = global::I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_nameChest_"+idChest);
		// Ids below 7 show the one and ten buttons with prices; any other id shows the red-item
		// button instead.
		if (idChest < 7) {
			btnOneTen.SetActive (true);
			btnRedItem.SetActive (false);
			textPriceChestOne.text = priceChestOne [idChest].ToString ();
			textPriceChestTen.text = priceChestTen [idChest].ToString ();
		} else {
			btnOneTen.SetActive (false);
			btnRedItem.SetActive (true);
		}
		SetAnimationIdle ();
		DesChest.text =  global::I2.Loc.ScriptLocalization.Get("UIText/txt_Chest_"+ idChest);
		BonusChest.text = global::I2.Loc.ScriptLocalization.Get("UIText/txt_BonusChest_"+ idChest);
	}
	void  SetAnimationIdle()
	{
		SetAnim ("close"+idChest, true);
	}
	/// <summary>
	/// Restarts track 0 only when the requested animation differs from the current one, so the idle
	/// loop keeps running. GetCurrent(0).animation is read, so track 0 must already hold an
	/// animation.
	/// </summary>
	void SetAnim(string name,bool loop)
	{
		if (_skeletonChest.AnimationState.GetCurrent (0).animation.name != name) {
			_skeletonChest.AnimationState.SetAnimation (0, name, loop);
		}
	}

	public void OnclickClose()
	{
		this.InfoChest.SetActive (false);
	}
	/// <summary>
	/// Closes the board first, then needs enough gems and room for one item; only when both pass
	/// are the gems deducted and the chest spawned.
	/// </summary>
	public void OnclickOpenOne() // click mở rương 1 lần
	{
		this.InfoChest.SetActive (false);
		if (GameManager.totalGem >= priceChestOne[idChest]) {
			if (!checkCountItem ((int)GameManager.totalSlotBag-1)) {
				GameManager.totalGem -= priceChestOne [idChest];
				numberBuy = 1;
				this.OpenChest ();
			} else {
				_ShopCon.ShowNotifice (7, 0);
			}
		} else {
			
			_ShopCon.ShowNotifice (13, 0);
		}
	}
	public void OnclickOpenTen() // click mở rương 10 lần
	{
		this.InfoChest.SetActive (false);
		if (GameManager.totalGem >= priceChestTen[idChest]) {
			// Room check for ten items: with totalSlotBag 50, max is 40, so more than 40 bag
			// entries with isUse -1 block the purchase.
			if (!checkCountItem ((int)GameManager.totalSlotBag-10)) {
				GameManager.totalGem -= priceChestTen [idChest];
				numberBuy = 10;
				this.OpenChest ();
			} else {
				_ShopCon.ShowNotifice (7, 0);
			}
		} else {
			_ShopCon.ShowNotifice (13, 0);
		}
	}
	/// <summary>
	/// numberBuy must be set before this call; it and idChest are copied onto the spawned
	/// OpenChest, which the shop controller then parents.
	/// </summary>
	void OpenChest() // instatiate rương mở
	{
		GameObject itemSelectMap = Instantiate(Resources.Load("SelectMap/OpenChest")) as GameObject;
		OpenChest _openchest = itemSelectMap.GetComponent<OpenChest>();
		_openchest.idChest = idChest;
		_openchest.numberBuy = numberBuy;
		_ShopCon.SetChild(itemSelectMap);
		EventManager.TriggerEvent("MissionSystem",46,1);
		EventManager.TriggerEvent ("MissionSystem", 1003, 1);
	}
	/// <summary>
	/// Counts bag entries whose isUse is -1 and returns true, meaning no room, when that count
	/// exceeds max; callers pass totalSlotBag minus the items about to be added.
	/// </summary>
	bool checkCountItem(int max)
	{
		bool mark = false;
		int number = 0;
		for (int i = 0; i < DataController.ItemBags.Count; i++)
		{
			if (DataController.ItemBags [i].isUse == -1) {
				number++;
			}
		}
		if (number > max) {
			mark = true;
		}
		return mark;
	}
	/// <summary>
	/// Chest 7 costs 9999 stones instead of gems and needs room for one item; a stone shortfall
	/// shows notice 9 rather than 13.
	/// </summary>
	public void OnclickOpenRedItem() // click mở red item
	{
		this.InfoChest.SetActive (false);
		if (GameManager.totalStone >= 9999) {
			if (!checkCountItem ((int)GameManager.totalSlotBag-1)) {
				GameManager.totalStone -= 9999;
				numberBuy = 1;
				this.OpenChest ();
			} else {
				_ShopCon.ShowNotifice (7, 0);
			}
		} else {
			_ShopCon.ShowNotifice (9, 0);
		}
	}
}
