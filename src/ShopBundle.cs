/*
 * Shop panel for two gem material bundles, two store-purchased bundles and a one-time pack.
 * Bundles 0 and 1 open a confirm board, and OnclickOK deducts the gems and grants the rewards.
 * Bundles 2 and 3 and the one-time pack start an in-app purchase instead. BuyKamardierSuccess
 * grants the pack contents, and AfterBuyBundleMaterial holds the rewards for bundle ids 0 to 3.
 * GameManager.levelHero[7] serves as the flag that the one-time pack is owned.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ShopBundle : MonoBehaviour {

	public GameObject PackFishBone;
	public SystemShopController _ShopCon;
	public GameObject NotificeBuy;
	public int idBundle;
	public Text PriceBundle;
	/// <summary>
	/// Gem prices indexed by bundle id; only ids 0 and 1 are gem-priced, matching the _idBundle
	/// &lt; 2 check in OnclickBuyMaterial.
	/// </summary>
	int[] priceGemMaterialBundle = new int[]{
		150,700
	};

	void  Start()
	{
		this.SetPackOneTimePurchase ();
	}

	/// <summary>
	/// Hides the one-time pack once levelHero[7] is above zero, both on Start and right after a
	/// successful purchase.
	/// </summary>
	void SetPackOneTimePurchase()
	{
		if (GameManager.levelHero [7] > 0) {
			PackFishBone.SetActive (false);
		}
	}

	public void OnclickBuyFishBone()
	{
		if (GameManager.levelHero [7] == 0) {
			InappController.Buy ("com.mirorex.legend.guardians.kamadier");
		}
	}
	/// <summary>
	/// Sets levelHero[7] to 1 so the pack is hidden and cannot be bought again, adds coin, gem and
	/// stone, and adds 4 to MaterialCondition[1] through four increments.
	/// </summary>
	public void BuyKamardierSuccess()
	{
		GameManager.levelHero [7] = 1;
		GameManager.totalCoin += 20000;
		GameManager.totalGem += 500;
		GameManager.totalStone += 300;
		GameManager.MaterialCondition [1]++;
		GameManager.MaterialCondition [1]++;
		GameManager.MaterialCondition [1]++;
		GameManager.MaterialCondition [1]++;
		this.SetPackOneTimePurchase ();  
	}

	public void OnclickBuyStartingBundle()
	{
	}
	/// <summary>
	/// Ids 0 and 1 open the confirm board only when the player already has enough gems, storing the
	/// id for OnclickOK; ids 2 and 3 start a store purchase; other ids do nothing.
	/// </summary>
	public void OnclickBuyMaterial(int _idBundle) // click mua gói nguyên liệu nâng cấp
	{
		if (_idBundle < 2) {
			if (GameManager.totalGem >= priceGemMaterialBundle [_idBundle]) {
				idBundle = _idBundle;
				NotificeBuy.SetActive (true);
				this.SetBoardNotifice ();
			} else {
				_ShopCon.ShowNotifice (13, 0);

			}

		} else if (_idBundle == 2) {
				InappController.Buy ("com.mirorex.legend.guardians.bundle1");
		} else if (_idBundle == 3) {
			InappController.Buy ("com.mirorex.legend.guardians.bundle2");
		}
	}

	/// <summary>
	/// Case 0 adds 5 to MaterialUpgrade slots 0 to 2; cases 1 to 3 add to slots 3 to 5 (5, 5, 10)
	/// plus coin, gem or MaterialCondition. The reward notice is shown for any id.
	/// </summary>
	public void AfterBuyBundleMaterial(int id)
	{
		switch(id)
		{
			case 0:
				for(int i = 0; i<3;i++)
				{
					GameManager.MaterialUpgrade [i] += 5;
				}
				break;
			case 1:
				for(int j = 3; j<6;j++)
				{
					GameManager.MaterialUpgrade [j] += 5;
				}
				GameManager.totalCoin += 5000;
				break;
			case 2:
				for(int j = 3; j<6;j++)
				{
					GameManager.MaterialUpgrade [j] += 5;
				}
			GameManager.MaterialCondition [0]+= 4;
				GameManager.totalCoin += 10000;
				GameManager.totalGem += 100;
				break;
			case 3:
				for(int j = 3; j<6;j++)
				{
					GameManager.MaterialUpgrade [j] += 10;
				}
			GameManager.MaterialCondition [1]++;
				GameManager.totalCoin += 25000;
				GameManager.totalGem += 250;
				break;
		}
		ShowNotificeReward (id);
	}
	void ShowNotificeReward(int id) // thông báo nhận vật phẩm
	{
		GameObject itemNotice = Instantiate(Resources.Load("NotificeReward")) as GameObject;
		itemNotice.GetComponent<NotificeReward> ().SetReward (3, id,0,0,string.Empty);
		_ShopCon.SetChild(itemNotice);
	}
	/// <summary>
	/// Builds the localized purchase label plus the gem price, e.g. id 1 gives the label followed
	/// by " 700".
	/// </summary>
	void SetBoardNotifice()
	{
		PriceBundle.text =global::I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_Purchare") + " " + priceGemMaterialBundle[idBundle];
		
	}
	/// <summary>
	/// Charges the price for the idBundle stored by OnclickBuyMaterial, grants that bundle and
	/// closes the board.
	/// </summary>
	public void OnclickOK()
	{
		GameManager.totalGem -= priceGemMaterialBundle[idBundle];
		this.AfterBuyBundleMaterial (idBundle);
		NotificeBuy.SetActive (false);
	}
	public void OnclickNo()
	{
		NotificeBuy.SetActive (false);
	}
}
