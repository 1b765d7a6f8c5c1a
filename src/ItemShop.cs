/*
 * Fills one shop slot from an ItemsRefresh record, for either the system shop or the ChaoGate
 * shop. Each setup method stores the record and activates one AllItem view chosen by typeShop. It
 * then sets that view's sprite and count, and refreshes the sold-out state and price. The click
 * handlers send the stored record back to the owning controller, so a setup call must run first.
 */
using UnityEngine.UI;
using UnityEngine;

public class ItemShop : MonoBehaviour
{
	public GameObject[] AllItem;
	public GameObject btnSoldOut;
	public SystemShopController _shopCon;
	public ShopChaoGateController _shopChaoGate;
	public Image ImageItem;
	public Image ImageMaterial;
	public Image ImageFragment;
	public Image Frame;
	public Image bgAfter;
	public Image ImagePrice;
	public Text textPrice;
	public Text[] textNumberShop;
	/// <summary>
	/// Record from the last setup call; the price, sold-out and click methods all read it.
	/// </summary>
	private ItemsRefresh ItemRf;

	public void SetImage (ItemsRefresh _itemRf)
	{
		ItemRf = _itemRf;
		for (int i = 0; i < AllItem.Length; i++)
		{
			// typeShop 0 to 3 each have their own view, and every higher type shares view 4.
			if (ItemRf.typeShop < 4)
			{
				if (i == ItemRf.typeShop)
				{
					AllItem[i].SetActive(true);
				}
				else
				{
					AllItem[i].SetActive(false);
				}
			}
			else
			{
				if (i == 4)
				{
					AllItem[i].SetActive(true);
				}
				else
				{
					AllItem[i].SetActive(false);
				}
			}
		}
		if (ItemRf.typeShop < 3)
		{
			// Only type 2 gets the x prefix, so a count of 5 shows as "5" for types 0 and 1 and as
			// "x5" for type 2.
			textNumberShop[ItemRf.typeShop].text = (ItemRf.typeShop == 2 ? "x" : string.Empty) + ItemRf.numberShop;
		}
		else
		{
			if (ItemRf.typeShop == 3)
			{
				Sprite spriteItem = Resources.Load<Sprite>("ImageItem/"+ItemRf.nameImage);
				ImageItem.sprite = spriteItem;
				ImageItem.SetNativeSize();
				Frame.sprite = _shopCon.spriteFrame[ItemRf.colour];
				Frame.SetNativeSize();
				bgAfter.sprite = _shopCon.spriteBg[ItemRf.colour];
				bgAfter.SetNativeSize();
			}
			else
			{
				// typeShop 4 uses type as is, 5 adds 100 and any other adds 1000, so typeShop 5
				// with type 7 loads Material107.
				if (ItemRf.typeShop == 4)
				{
					SetImageMaterial(ItemRf.type);
				}
				else if (ItemRf.typeShop == 5)
				{
					SetImageMaterial(ItemRf.type + 100);
				}
				else
				{
					SetImageMaterial(ItemRf.type + 1000);
				}
				ImageMaterial.SetNativeSize();
				textNumberShop[3].text = "x" + ItemRf.numberShop;
			}
		}
		SetBtnSoldOut();
		SetPrice();
	}

	private void SetImageMaterial (int _typeMat)
	{
		Sprite spriteMat = Resources.Load<Sprite>("ImageMaterial/Material"+_typeMat);
		ImageMaterial.sprite = spriteMat;
	}

	public void SetPrice ()
	{
		ImagePrice.sprite = _shopCon.spriteBonus[ItemRf.idPrice];
		ImagePrice.SetNativeSize();
		textPrice.text = ItemRf.valuePrice.ToString();
	}

	public void SetBtnSoldOut ()
	{
		// Any nonzero soldOut value shows the overlay and disables the slot's Button.
		if (ItemRf.soldOut == 0)
		{
			btnSoldOut.SetActive(false);
			GetComponent<Button>().interactable = true;
		}
		else
		{
			btnSoldOut.SetActive(true);
			GetComponent<Button>().interactable = false;
		}
	}

	public void OnclickMySefl ()
	{
		_shopCon.ShowUIBuyItem (ItemRf);
	}

	public void SetImageShopChaoGate(ItemsRefresh _itemRf)
	{
		ItemRf = _itemRf;
		for (int i = 0; i < AllItem.Length; i++)
		{
			// Here typeShop 0 to 2 have their own views, and every higher type shares view 3.
			if (ItemRf.typeShop < 3)
			{
				if (i == ItemRf.typeShop)
				{
					AllItem[i].SetActive(true);
					textNumberShop[i].text = "x" + ItemRf.numberShop;
				}
				else
				{
					AllItem[i].SetActive(false);
				}
			}
			else
			{
				if (i == 3)
				{
					AllItem[i].SetActive(true);
				}
				else
				{
					AllItem[i].SetActive(false);
				}
			}
		}
		if (ItemRf.typeShop == 1)
		{
			ImageFragment.sprite = _shopChaoGate.SpriteFragment[_itemRf.type];
			ImageFragment.SetNativeSize();
		}
		else
		{
			if (ItemRf.typeShop == 3)
			{
				// Only typeShop 3 adds 100; every other type except 1 uses the 1000 offset.
				SetImageMaterial(ItemRf.type + 100);
			}
			else
			{
				SetImageMaterial(ItemRf.type + 1000);
			}
			ImageMaterial.SetNativeSize();
			textNumberShop[3].text = "x" + ItemRf.numberShop;
		}
		SetBtnSoldOut();
		SetPriceChaoGate();
	}

	private void SetPriceChaoGate()
	{
		// Unlike SetPrice, this sets no currency sprite.
		textPrice.text = ItemRf.valuePrice.ToString();
	}


	public void OnclickMySeflChaoGate ()
	{
		_shopChaoGate.ShowUIBuyItem (ItemRf);
	}
}
