/*
 * Shows one energy potion stack in the inventory and uses one potion per click. SetInfoPotion must
 * bind a PotionController first, because the click and the count text both read it. When
 * _Inventory.checkEnergy() returns true the click only shows a notice; otherwise it uses one
 * potion.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

using DarkTonic.MasterAudio;

public class PotionBag : MonoBehaviour
{
    public SystemInventoryController _Inventory;

    private PotionController potion;
    public Image ImgItem;
    public Text textNumber;

    public void OnclickMySelf()
    {
        if (_Inventory.checkEnergy() != true)
        {
            MasterAudio.PlaySound("UISFX", 1, null, 0,"eatEnergy");
            
            // totalEnergy and the stack count both drop by one before the inventory is told, so
            // EatEnergy sees the new totals.
            GameManager.totalEnergy--;
            
            potion.number--;
            _Inventory.EatEnergy();

			// At zero the stack leaves DataController.ListPotion and the inventory handles
			// removing it from view; otherwise only the count text is refreshed.
			if (potion.number > 0)
            {
                SetTextPotion();
                
            }
            else
            {
                DataController.ListPotion.Remove(potion);
                _Inventory.DeleteEnergyWhenEnd();

                

            }
        } else
        {
            
            _Inventory.ShowNoti(8, 0);
        }
    }

    public void SetInfoPotion(PotionController _pot)
    {
        potion = _pot;
        SetTextPotion();
    }

    private void SetTextPotion()
    {
        textNumber.text = potion.number.ToString();
    }

    private void checkEnergyHero()
    {

    }
}
