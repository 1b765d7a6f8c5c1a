using System.Linq;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Main: the menu hub, the settings and language dialogs, and the screens MainController opens from
    /// Resources/SelectMap/, with the links between their parts and arrays sized to the code's tables
    /// (8 heroes, 9 stats, 6 skills, 3 set bonuses, 9 item types).
    /// </summary>
    public static partial class Scenes
    {
        static partial void RegisterMain()
        {
            Engine.RegisterScene("Main", () =>
            {
                Add<MainController>();
                Add<SystemLanguageController>().dialogSetting = Add<SystemSettingController>();
            });
            Engine.RegisterPrefab("SelectMap/NotificeToast", () => Notice(2));
            Engine.RegisterPrefab("SelectMap/Notifice", () => Notice(1));
            Engine.RegisterPrefab("SelectMap/systemSummon", () =>
            {
                SummonController summon = Add<SummonController>();
                summon._allCardEnd = AllUnder<CardSummon>(summon, 10);
                return summon.gameObject;
            });
            Engine.RegisterPrefab("SelectMap/systemHero", () =>
            {
                SystemHeroController hero = Add<SystemHeroController>();
                hero._dataHr = Under<SetDataHeroes>(hero);
                InfoSkillHeroController info = Under<InfoSkillHeroController>(hero);
                info._systemHero = hero;
                hero.InfoSkill = info.gameObject;
                CommentListController comments = Under<CommentListController>(hero);
                comments._systemHero = hero;
                hero.UIShowComment = comments.gameObject;
                hero.UIShowComment.SetActive(false);
                hero.FrameIcon = hero.FrameIcon.Take(Heroes).ToArray();
                hero.ImageIconHr = hero.ImageIconHr.Take(Heroes).ToArray();
                hero.textTitleInfo = hero.textTitleInfo.Take(9).ToArray();
                hero.ImageSkill = hero.ImageSkill.Take(6).ToArray();
                return hero.gameObject;
            });
            Engine.RegisterPrefab("SelectMap/systemInventory", () =>
            {
                SystemShopInventory shop = Add<SystemShopInventory>();
                SystemInventoryController inventory = shop.gameObject.AddComponent<SystemInventoryController>();
                shop._systemInven = inventory;
                inventory._ShopInventory = shop;
                inventory._dataHr = Under<SetDataHeroes>(shop);
                inventory.DetailItem = Under<DetailItemController>(shop);
                inventory.DetailItem._Inventory = inventory;
                inventory.DetailItem.CsSet = inventory.DetailItem.CsSet.Take(3).ToArray();
                inventory.iconPick = inventory.iconPick.Take(Heroes).ToArray();
                inventory.ImageIconHero = inventory.ImageIconHero.Take(Heroes).ToArray();
                inventory.FrameHero = inventory.FrameHero.Take(Heroes).ToArray();
                inventory.TextMeshTitleInfo = inventory.TextMeshTitleInfo.Take(9).ToArray();
                inventory.itemEquiped = AllUnder<ItemEquiped>(shop, 9).Select(slot => slot.gameObject).ToArray();
                inventory.Bg_IndexEquiped = inventory.Bg_IndexEquiped.Take(9).ToArray();
                foreach (GameObject slot in inventory.itemEquiped)
                {
                    slot.GetComponent<ItemEquiped>().SystemInventory = inventory;
                }
                return shop.gameObject;
            });
            Engine.RegisterPrefab("SelectMap/systemCraftAndUpgrade", () =>
            {
                SystemCraftAndUpgrade panel = Add<SystemCraftAndUpgrade>();
                SystemCraftItem craft = Under<SystemCraftItem>(panel);
                craft._systemCraftAndUpgrade = panel;
                craft._SetIt = Under<SetDataItemsInGame>(panel);
                craft.skeletonBgItem = Under<BgCraftAndUpgradeItem>(panel);
                craft.CsSet = craft.CsSet.Take(3).ToArray();
                ItemCraft item = Under<ItemCraft>(panel);
                item._SystemCraft = craft;
                item.levelID = 1;
                craft.allItemCraft = new[] { item };
                EnhanceController enhance = Under<EnhanceController>(panel);
                enhance._systemCraftAndUpgrade = panel;
                enhance.skeletonBgItem = craft.skeletonBgItem;
                enhance.CsSet = enhance.CsSet.Take(3).ToArray();
                return panel.gameObject;
            });
        }

        private static GameObject Notice(int type)
        {
            NotificeController notice = Add<NotificeController>();
            notice.type = type;
            return notice.gameObject;
        }
    }
}
