/*
 * Collects pickups that touch this object's trigger and routes each by tag into GameManager's
 * shared static totals. Gold, gem and soul drops are added to their totals, shown as floating
 * text, reported to the mission system and destroyed. Item and material drops are recorded and
 * left alive to play their scale animation. Material pickups and ancient tokens are also appended
 * to GameManager.AllDropMaterial, using an id offset that marks their family.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
public class CollectAllItems : MonoBehaviour
{
    public UIGamePlayTest _UIGamePlay;

    /// <summary>
    /// Percentage bonus for gold pickups only; gem and soul amounts are not scaled.
    /// </summary>
    public float percentGold;

    private void OnTriggerEnter2D(Collider2D target)
    {
        //Collide Object Collect Items
        //Item Drop
        if (target.gameObject.CompareTag("ItemDrop"))
        {
            // With Tutorial equal to 1 the item only animates and is not added to the list.
            if (GameManager.Tutorial != 1)
            {
                target.gameObject.GetComponent<ItemDrop>().AddItemToList(1);
            }  else target.gameObject.GetComponent<ItemDrop>().RunScale();
            // The item is not destroyed, so its animation can play; it is moved to layer 0
            // instead.
            target.gameObject.layer = 0;
        } // Gold and Gem and Soul Drop
        else if (target.gameObject.CompareTag("GoldDrop") || target.gameObject.CompareTag("GoldSmallDrop"))
        {
            if (target.gameObject.CompareTag("GoldDrop"))
            {
                EventManager.TriggerEvent("MissionSystem", 47, 1);
            }
            var coinDrop = target.gameObject.GetComponent<AllDrop>().number;
            // Example: 50 coins with percentGold 20 gives 50 + 50*20/100 = 60; 7 coins with 15
            // gives 8.05, and the cast cuts that to 8.
            coinDrop = (int)(coinDrop + (coinDrop * percentGold/100));
            
            // The index into textGoldGemSoul follows the branch: 0 for gold, 1 for gem, 2 for
            // soul.
            _UIGamePlay.InstanceText(transform, _UIGamePlay.textGoldGemSoul[0], coinDrop);
            GameManager.totalCoin += coinDrop;
            GameManager.coinStage += coinDrop;
            EventManager.TriggerEvent("MissionSystem", 51, coinDrop);
            Destroy(target.gameObject);
        }
        else if (target.gameObject.CompareTag("GemDrop"))
        {
            var gemDrop = target.gameObject.GetComponent<AllDrop>().number;
            _UIGamePlay.InstanceText(transform, _UIGamePlay.textGoldGemSoul[1], gemDrop);
            GameManager.totalGem += gemDrop;
            EventManager.TriggerEvent("MissionSystem", 52, gemDrop);
            Destroy(target.gameObject);
        }
        else if (target.gameObject.CompareTag("SoulDrop"))
        {
            var soulDrop = target.gameObject.GetComponent<AllDrop>().number;
            _UIGamePlay.InstanceText(transform, _UIGamePlay.textGoldGemSoul[2], soulDrop);
            GameManager.totalStone += soulDrop;
            EventManager.TriggerEvent("MissionSystem", 53, soulDrop);
            Destroy(target.gameObject);
        }
        // Material Hero System
        else if (target.gameObject.CompareTag("MaterialDrop"))
        {
            int type = target.gameObject.GetComponent<MaterialDrop>().type;
            GameManager.NumberMaterial[type]++;
            GameManager.AllDropMaterial.Add(type);
            target.gameObject.GetComponent<MaterialDrop>().RunScale();
            target.gameObject.layer = 0;
        }
        else if (target.gameObject.CompareTag("MaterialUpDrop"))
        {
            // Raw types here are offset by 100. Subtracting gives the MaterialUpgrade index, and
            // adding it back keeps AllDropMaterial in raw form, so type 103 raises
            // MaterialUpgrade[3] and records 103.
            int type = target.gameObject.GetComponent<MaterialDrop>().type - 100 ;
            GameManager.MaterialUpgrade[type]++;
            GameManager.AllDropMaterial.Add(type + 100);
            target.gameObject.GetComponent<MaterialDrop>().RunScale();
            target.gameObject.layer = 0;
        }
        else if (target.gameObject.CompareTag("MaterialSpecialDrop"))
        {
            // Same scheme with an offset of 1000, for MaterialCondition.
            int type = target.gameObject.GetComponent<MaterialDrop>().type - 1000;
            GameManager.MaterialCondition[type]++;
            GameManager.AllDropMaterial.Add(type + 1000);
            target.gameObject.GetComponent<MaterialDrop>().RunScale();
            target.gameObject.layer = 0;
        }
        else if (target.gameObject.CompareTag("AncientToken"))
        {
            GameManager.totalAncientToken++;
            // Tokens carry no type, so the fixed id 2000 marks them in AllDropMaterial.
            GameManager.AllDropMaterial.Add(2000);
            Destroy(target.gameObject);
        }
    }
}
