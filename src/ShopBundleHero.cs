/*
 * Shows a detail board for one of four hero bundles and sells it. Ids 0 to 2 cost 200 gems and are
 * granted at once in OnclickOK, while id 3 is priced 9.99 and starts an in-app purchase whose
 * contents BuySuccessBundleSoulGuardian grants. idBundle, set by OnclickBuyBundle, selects the
 * sprite, localization keys and price, so OnclickBuyBundle must run before OnclickOK.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ShopBundleHero : MonoBehaviour {
	public GameObject InfoBuyBundle;
	public GameObject gem;
	public GameObject dola;
	public Image ImgBundle;
	public Text NameBundle;
	public Text DesBundle;
	public Text PriceBundle;
	int idBundle;
	public Sprite[] spriteBundle;
	public SystemShopController _ShopCon;
	/// <summary>
	/// Key suffixes indexed by bundle id; spriteBundle is indexed the same way, so both need an
	/// entry for every id shown.
	/// </summary>
	string[] nameI2bundle = new string[]{
		"Sunlight","Moonlight","Memory","Guardian"
	};


	void Start()
	{
	}
   

	public void OnclickBuyBundle(int id) // hien thi thông tin gói ub
	{
		idBundle = id;
		this.InfoBuyBundle.SetActive (true);
		this.SetInfoBuyBundle ();
	}
	void SetInfoBuyBundle()
	{
		ImgBundle.sprite = spriteBundle [idBundle];
		ImgBundle.SetNativeSize ();
		NameBundle.text = global::I2.Loc.ScriptLocalization.Get("UIText/txt_nameBundle_"+ nameI2bundle[idBundle]);
		DesBundle.text =  global::I2.Loc.ScriptLocalization.Get("UIText/txt_Bundle_"+ nameI2bundle[idBundle]);

		// Gem bundles show the gem icon and a fixed 200 price; id 3 and above show the dollar icon
		// and 9.99, the same split OnclickOK uses.
		if (idBundle < 3) {
			
			gem.SetActive (true);
			dola.SetActive (false);
			PriceBundle.text = global::I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_Purchare") + " 200";
		} else {
			gem.SetActive (false);
			dola.SetActive (true);
			PriceBundle.text = global::I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_Purchare") + " 9.99";
		}
	}

	/// <summary>
	/// With at least 200 gems, deducts 200, and each of ids 0 to 2 gives 30 ancient tokens, 8000
	/// coin, 5 energy and 15 fragments, differing only in the MaterialFragment index (1, 0, 2). The
	/// board closes in every branch.
	/// </summary>
	public void OnclickOK() // click mua  gói ub
	{
		if (idBundle < 3) {
			if (GameManager.totalGem >= 200) {
				GameManager.totalGem -= 200;
				switch (idBundle) {
				case 0:
					GameManager.totalAncientToken += 30;
					GameManager.MaterialFragment [1] += 15;
					GameManager.totalCoin += 8000;
					GameManager.totalEnergy += 5;
					break;
				case 1:
					GameManager.totalAncientToken += 30;
					GameManager.MaterialFragment [0] += 15;
					GameManager.totalCoin += 8000;
					GameManager.totalEnergy += 5;
					break;
				case 2:
					GameManager.totalAncientToken += 30;
					GameManager.MaterialFragment [2] += 15;
					GameManager.totalCoin += 8000;
					GameManager.totalEnergy += 5;
					break;
				}
				ShowNotificeReward (idBundle);

			} else {
				_ShopCon.ShowNotifice (13, 0);
			}
		} else {
			InappController.Buy ("com.mirorex.legend.guardians.bundle.soulguardian");
		}
		this.InfoBuyBundle.SetActive (false);
	}
	/// <summary>
	/// Grants 200 ancient tokens, 35 of each fragment 0 to 2 and 250 gems, then shows the reward
	/// notice for id 3.
	/// </summary>
	public void BuySuccessBundleSoulGuardian()
	{
		GameManager.totalAncientToken += 200;
		GameManager.MaterialFragment [0] += 35;
		GameManager.MaterialFragment [1] += 35;
		GameManager.MaterialFragment [2] += 35;
		GameManager.totalGem += 250;
		ShowNotificeReward (3);
	}
	void ShowNotificeReward(int id)
	{
		GameObject itemNotice = Instantiate(Resources.Load("NotificeReward")) as GameObject;
		itemNotice.GetComponent<NotificeReward> ().SetReward (2, id,0,0,string.Empty);
		SetChild(itemNotice);
	}
	public void OnclickClose()
	{
		this.InfoBuyBundle.SetActive (false);
	}
	/// <summary>
	/// Parents the notice under the shop's pointParent with unit scale and a zero anchored
	/// position, so it appears centered over the shop whatever the prefab's saved transform.
	/// </summary>
	void SetChild( GameObject child)
	{
		child.transform.SetParent (_ShopCon.pointParent);
		child.transform.localScale = Vector3.one;
		child.GetComponent<RectTransform> ().anchoredPosition = Vector2.zero;
	}
}
