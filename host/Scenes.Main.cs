/*
 * Registers the Main scene and the prefabs its screens load, each as a builder that makes a bare
 * object tree in code. Add makes the root component and Under and AllUnder make new child objects,
 * then the builder links the components to each other and uses Take to trim serialized arrays to
 * the table sizes. Some builders register an unnamed prefab first and keep the returned object in
 * a local, which a later builder hands to its screen, as with bagItem, material, card, stone and
 * chance. RegisterMain calls RegisterSummon and RegisterAwakening, which work the same way. Key
 * adds timed animation events, and Recipes builds craft entries from the item table.
 */
using System.Collections.Generic;
using System.Linq;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Main: the menu hub and the screens MainController opens from Resources/SelectMap/, with the links between
    /// their parts and arrays sized to the code's tables (8 heroes, 9 stats, 6 skills, 3 set bonuses, 9 item types).
    /// </summary>
    public static partial class Scenes
    {
        static partial void RegisterMain()
        {
            // The scene itself is only a MainController root. Its screens are separate prefabs
            // registered by path below.
            Engine.RegisterScene("Main", () => Add<MainController>());
            // The toast and the full notice share one builder and differ only in the type field: 2
            // for the toast, 1 for the notice.
            Engine.RegisterPrefab("SelectMap/NotificeToast", () => Notice(2));
            Engine.RegisterPrefab("SelectMap/Notifice", () => Notice(1));
            Engine.RegisterPrefab("UIGP/systemSetting", () => Add<SystemSettingController>().gameObject);
            Engine.RegisterPrefab("UIGP/systemLanguage", () =>
            {
                SystemLanguageController language = Add<SystemLanguageController>();
                // The three language buttons are bare Images, each created as a child of the
                // language panel.
                language.btnLanguage = AllUnder<Image>(language, 3);
                return language.gameObject;
            });
            Engine.RegisterPrefab("SelectMap/systemSkillTree", () => Add<SystemSkillTreeController>().gameObject);
            Engine.RegisterPrefab("SelectMap/DailyRewards", () => Add<DailyRewards>().gameObject);
            Engine.RegisterPrefab("SelectMap/EffUpSkill", () => new GameObject("EffUpSkill"));
            // Reward is passed as a method group because its builder takes no argument.
            Engine.RegisterPrefab("NotificeReward", Reward);
            RegisterSummon();
            Engine.RegisterPrefab("SelectMap/systemHero", () =>
            {
                SystemHeroController hero = Add<SystemHeroController>();
                // The hero screen is built with no stage window set.
                hero._windowStage = null;
                hero._dataHr = Under<SetDataHeroes>(hero);
                // The skill info panel and the comment list each hold a back reference to the hero
                // screen and are also stored on it as GameObjects.
                InfoSkillHeroController info = Under<InfoSkillHeroController>(hero);
                info._systemHero = hero;
                hero.InfoSkill = info.gameObject;
                CommentListController comments = Under<CommentListController>(hero);
                comments._systemHero = hero;
                hero.UIShowComment = comments.gameObject;
                // The comment list starts hidden.
                hero.UIShowComment.SetActive(false);
                // Take keeps at most the first entries of each serialized array: 8 hero frames and
                // icons, 9 stat titles, 6 skill images. A longer array is cut, and a shorter one
                // keeps its length.
                hero.FrameIcon = hero.FrameIcon.Take(Heroes).ToArray();
                hero.ImageIconHr = hero.ImageIconHr.Take(Heroes).ToArray();
                hero.textTitleInfo = hero.textTitleInfo.Take(9).ToArray();
                hero.ImageSkill = hero.ImageSkill.Take(6).ToArray();
                return hero.gameObject;
            });
            RegisterAwakening();
            // The returned object is kept in bagItem, which the inventory builder below assigns to
            // inventory.Item.
            GameObject bagItem = Engine.RegisterPrefab(null, () =>
            {
                ItemNotEquip item = Add<ItemNotEquip>();
                item.textMeshlevel = Under<Text>(item);
                OnClick.Under(item, "bagItem", item, "OnclickMyseft");
                return item.gameObject;
            });
            Engine.RegisterPrefab("SelectMap/systemInventory", () =>
            {
                SystemShopInventory shop = Add<SystemShopInventory>();
                shop._systemHr = null;
                // The shop and the inventory controller share one GameObject and reference each
                // other. The hero data and item detail parts are children of that object.
                SystemInventoryController inventory = shop.gameObject.AddComponent<SystemInventoryController>();
                shop._systemInven = inventory;
                inventory._ShopInventory = shop;
                inventory._dataHr = Under<SetDataHeroes>(shop);
                inventory.DetailItem = Under<DetailItemController>(shop);
                inventory.DetailItem._Inventory = inventory;
                // CsSet keeps the three set bonus entries. The hero arrays are cut to 8, and the
                // stat titles and slot backgrounds to 9.
                inventory.DetailItem.CsSet = inventory.DetailItem.CsSet.Take(3).ToArray();
                inventory.iconPick = inventory.iconPick.Take(Heroes).ToArray();
                inventory.ImageIconHero = inventory.ImageIconHero.Take(Heroes).ToArray();
                inventory.FrameHero = inventory.FrameHero.Take(Heroes).ToArray();
                inventory.TextMeshTitleInfo = inventory.TextMeshTitleInfo.Take(9).ToArray();
                // There are nine equip slots, one per item type. The loop below links each slot's
                // ItemEquiped back to the inventory.
                inventory.itemEquiped = AllUnder<ItemEquiped>(shop, 9).Select(slot => slot.gameObject).ToArray();
                inventory.Bg_IndexEquiped = inventory.Bg_IndexEquiped.Take(9).ToArray();
                foreach (GameObject slot in inventory.itemEquiped)
                {
                    slot.GetComponent<ItemEquiped>().SystemInventory = inventory;
                }
                // The bag: a box per slot holding the slot's background (the item's parent) and frame.
                inventory.Item = bagItem;
                // There is one box per bag slot, GameManager.totalSlotBag in all. BG_itemNotEquip
                // and FrameItemNotEquip come from two separate Under calls, so each box gets two
                // distinct Image children, not one shared image.
                inventory.boxItemNotEquip = AllUnder<Transform>(shop, GameManager.totalSlotBag).Select(box => box.gameObject).ToArray();
                inventory.BG_itemNotEquip = inventory.boxItemNotEquip.Select(box => Under<Image>(box.transform).gameObject).ToArray();
                inventory.FrameItemNotEquip = inventory.boxItemNotEquip.Select(box => Under<Image>(box.transform)).ToArray();
                foreach (GameObject slot in inventory.BG_itemNotEquip)
                {
                    // Each background gets a Button child. The result isn't kept, so the button
                    // exists only in the hierarchy.
                    Under<Button>(slot.transform);
                }
                return shop.gameObject;
            });
            // This is the material icon for board 0, kept for the craft panel's SystemMaterial
            // below.
            GameObject material = Engine.RegisterPrefab(null, () => MaterialIcon(0));
            Engine.RegisterPrefab("SelectMap/systemCraftAndUpgrade", () =>
            {
                SystemCraftAndUpgrade panel = Add<SystemCraftAndUpgrade>();
                SystemCraftItem craft = Under<SystemCraftItem>(panel);
                craft._systemCraftAndUpgrade = panel;
                craft._SetIt = Under<SetDataItemsInGame>(panel);
                // The item background art is created once under the panel, and the craft and
                // enhance parts share it.
                craft.skeletonBgItem = Under<BgCraftAndUpgradeItem>(panel);
                craft.CsSet = craft.CsSet.Take(3).ToArray();
                // There is one list per item colour. Recipes places each recipe under the list its
                // colour column indexes, so these lists must exist before Recipes runs.
                craft.posCategoryColourItem = AllUnder<Transform>(craft, 3);
                craft.allItemCraft = Recipes(craft);
                EnhanceController enhance = Under<EnhanceController>(panel);
                enhance._systemCraftAndUpgrade = panel;
                enhance.skeletonBgItem = craft.skeletonBgItem;
                enhance.CsSet = enhance.CsSet.Take(3).ToArray();
                SystemMaterial materials = Under<SystemMaterial>(panel);
                materials._systemCraftAndUpgrade = panel;
                materials._Material = material;
                // There is one background per material across the three material tables. For
                // example, tables of 4, 3 and 5 entries give 12 backgrounds.
                materials.posBg = AllUnder<Transform>(materials, GameManager.MaterialUpgrade.Length + GameManager.MaterialCondition.Length + GameManager.NumberMaterial.Length);
                return panel.gameObject;
            });
        }

        private static GameObject Notice(int type)
        {
            NotificeController notice = Add<NotificeController>();
            notice.type = type;
            return notice.gameObject;
        }

        /// <summary>
        /// The summon screen and its parts: the map whose "boom" has the "end" key that starts the reveal, the
        /// stone whose "attack" key shows a card, the result cards and the odds board.
        /// </summary>
        private static void RegisterSummon()
        {
            // The single card prefab uses the same SummonCard builder as the ten result cards
            // below, but as a root object, with parent null.
            GameObject card = Engine.RegisterPrefab(null, () => SummonCard(null).gameObject);
            GameObject stone = Engine.RegisterPrefab(null, () =>
            {
                StoneSpecial special = Add<StoneSpecial>();
                special.gameObject.AddComponent<Button>();
                // The stone's art gets one "attack" event, placed half way through that animation.
                Key(special.gameObject.AddComponent<SkeletonGraphic>(), "attack", "attack");
                return special.gameObject;
            });
            GameObject chance = Engine.RegisterPrefab(null, () =>
            {
                SummonChance odds = Add<SummonChance>();
                // The odds board holds four columns of seven texts each: hero name, then normal,
                // rare and mythical percentages. All of them are created directly under the board.
                odds.board = Under<Transform>(odds).gameObject;
                odds._textNameHero = AllUnder<Text>(odds.board.transform, 7);
                odds._textpercentNormal = AllUnder<Text>(odds.board.transform, 7);
                odds._textpercentRare = AllUnder<Text>(odds.board.transform, 7);
                odds._textpercentMythical = AllUnder<Text>(odds.board.transform, 7);
                return odds.gameObject;
            });
            Engine.RegisterPrefab("SelectMap/systemSummon", () =>
            {
                SummonController summon = Add<SummonController>();
                // Key returns the skeleton it was given, so the summon map is stored with its
                // "boom" animation already carrying the "end" event at half its duration.
                summon._mapHide = Key(Under<SkeletonGraphic>(summon), "boom", "end");
                summon.btnOneTime = OnClick.Under(summon, "btnOneTime", summon, "OnclickSummonHeroOne").gameObject;
                summon.AllCard = Under<Transform>(summon).gameObject;
                // There are ten result cards, each built under AllCard rather than as a root.
                summon._allCardEnd = new CardSummon[10];
                for (int i = 0; i < summon._allCardEnd.Length; i++)
                {
                    summon._allCardEnd[i] = SummonCard(summon.AllCard.transform);
                }
                // The card, stone and odds prefabs registered above are handed to the summon
                // screen as objects.
                summon.CardSummon = card;
                summon.stoneSpecial = stone;
                summon.summonChance = chance;
                return summon.gameObject;
            });
        }

        private static CardSummon SummonCard(Transform parent)
        {
            CardSummon card = Under<CardSummon>(parent);
            card.textNameHero = Under<Text>(card);
            return card;
        }

        /// <summary>The art's event keys: the animation raises them in order, spread evenly (one key half way through).</summary>
        private static SkeletonGraphic Key(SkeletonGraphic skeleton, string animation, params string[] keys)
        {
            // Key appends to the animation's own event list. Calling it again on the same
            // animation adds more events and doesn't replace the earlier ones.
            List<Spine.Event> events = skeleton.skeletonDataAsset.GetSkeletonData(true).FindAnimation(animation).Events;
            for (int i = 0; i < keys.Length; i++)
            {
                // Key i sits at (i + 1) / (n + 1) of DefaultDuration. With two keys, "start" lands
                // at one third and "end" at two thirds; a single key lands half way.
                events.Add(new Spine.Event(SkeletonData.DefaultDuration * (i + 1) / (keys.Length + 1), new EventData(keys[i])));
            }
            return skeleton;
        }

        /// <summary>
        /// The hero library and awakening screen (SummonController and SystemHeroController open it): its tabs
        /// are the library, the awakening of one hero and the owned awakening materials.
        /// </summary>
        private static void RegisterAwakening()
        {
            // Registers one blank skeleton asset per hero, from SkeletonHero/0 to SkeletonHero/7.
            for (int i = 0; i < Heroes; i++)
            {
                Engine.RegisterAsset("SkeletonHero/" + i, ScriptableObject.CreateInstance<SkeletonDataAsset>());
            }
            // This is the material icon for board 1. The three material kinds below all use it.
            GameObject material = Engine.RegisterPrefab(null, () => MaterialIcon(1));
            Engine.RegisterPrefab("SelectMap/SystemAwekening", () =>
            {
                SystemAwekening system = Add<SystemAwekening>();
                system.btnAll = AllUnder<Button>(system, 3);
                foreach (Button tab in system.btnAll)
                {
                    // Each tab button also gets an Image on its own object. The tab icons in
                    // IconBtnAll are separate objects.
                    tab.gameObject.AddComponent<Image>();
                }
                system.IconBtnAll = AllUnder<Image>(system, 3);
                system.textCoin = Under<Text>(system);
                Transform info = Under<Transform>(system);
                system.Info = info.gameObject;
                system.textName = Under<Text>(info);
                system.textDes = Under<Text>(info);
                system.textUseTo = Under<Text>(info);
                system.allMaterial = AllUnder<Image>(info, 3).Select(image => image.gameObject).ToArray();
                system.buttonWayGain = AllUnder<BtnWayGainMaterial>(info, 5);
                foreach (BtnWayGainMaterial way in system.buttonWayGain)
                {
                    way.textWay = Under<Text>(way);
                }
                LibraryHeroes library = Under<LibraryHeroes>(system);
                AwekeningHeroes awakening = Under<AwekeningHeroes>(system);
                MaterialAwekening materials = Under<MaterialAwekening>(system);
                // systemAll lists the tabs in this order: library, awakening, materials.
                system.systemAll = new[] { library.gameObject, awakening.gameObject, materials.gameObject };
                library._systemHero = Resources.Load<GameObject>("SelectMap/systemHero");
                // All three tabs point back to the screen. The library and awakening tabs each get
                // their own eight cards, and every card links to both tabs.
                library._systemAwekening = awakening._systemAwekening = materials._systemAwekening = system;
                library._allCard = LibraryCards(library, library, awakening);
                awakening._allCard = LibraryCards(awakening, library, awakening);
                awakening._libHero = library;
                awakening.textNameHero = Under<Text>(awakening);
                awakening.textLevelHero = Under<Text>(awakening);
                awakening.textGold = Under<Text>(awakening);
                awakening.textBtnAwaken = Under<Text>(awakening);
                awakening.textNumberMaterial = AllUnder<Text>(awakening, 4);
                materials._AncientToken = materials.FragmentHero = materials.SoulStoneHero = material;
                // The count is the fragment entries plus one per hero, plus one more. For example,
                // 4 fragment entries give 1 + 4 + 8 = 13 backgrounds.
                materials.posBg = AllUnder<Transform>(materials, 1 + GameManager.MaterialFragment.Length + Heroes);
                return system.gameObject;
            });
        }

        private static CardLibrary[] LibraryCards(Component parent, LibraryHeroes library, AwekeningHeroes awakening)
        {
            // Cards get idHero 0 to Heroes - 1 in creation order, so a card's id equals its index
            // in the returned array.
            CardLibrary[] cards = AllUnder<CardLibrary>(parent, Heroes);
            for (int i = 0; i < cards.Length; i++)
            {
                cards[i].idHero = i;
                cards[i]._libHeroes = library;
                cards[i]._awekening = awakening;
                cards[i].textNameHero = Under<Text>(cards[i]);
                cards[i].textLevel = Under<Text>(cards[i]);
            }
            return cards;
        }

        /// <summary>A material's icon and count; board 0 is the materials screen, 1 the awakening one.</summary>
        private static GameObject MaterialIcon(int board)
        {
            MaterialShow icon = Add<MaterialShow>();
            icon.idBoardMaterial = board;
            icon._textNumber = Under<Text>(icon);
            return icon.gameObject;
        }

        /// <summary>One recipe per row of the item table, under its colour's list, in the table's order.</summary>
        private static ItemCraft[] Recipes(SystemCraftItem craft)
        {
            // SplitCsvGrid gives table[column, row]. The range 1 to GetUpperBound(1) - 1 leaves
            // out row 0 and the last row index, so an upper bound of 10 yields rows 1 to 9.
            string[,] table = CSVReader.SplitCsvGrid(Table("DataItems").text);
            // Rows with an empty first column are dropped, and no recipe is made for them.
            return Enumerable.Range(1, table.GetUpperBound(1) - 1).Where(row => !string.IsNullOrEmpty(table[0, row])).Select(row =>
            {
                // Column 3 is the colour and picks the parent list. With three lists it must be 0,
                // 1 or 2, or the index throws. Each int.Parse throws on a cell that isn't a
                // number, and column 4 isn't read.
                ItemCraft item = Under<ItemCraft>(craft.posCategoryColourItem[int.Parse(table[3, row])]);
                item._SystemCraft = craft;
                item.typeItem = int.Parse(table[1, row]);
                item.levelID = int.Parse(table[2, row]);
                item.idColor = int.Parse(table[3, row]);
                item.heroID = int.Parse(table[5, row]);
                return item;
            }).ToArray();
        }

        /// <summary>The reward notice: a panel per reward type (currencies, energy, hero pack, bundle, item).</summary>
        private static GameObject Reward()
        {
            NotificeReward reward = Add<NotificeReward>();
            reward.Board = Under<Transform>(reward).gameObject;
            // There are five panels, and only the first four get children here: panel 0 coin and
            // gem, 1 energy, 2 the normal and special bundles, 3 four shop bundles.
            Transform[] panels = AllUnder<Transform>(reward.Board.transform, 5);
            reward.AllObject = panels.Select(panel => panel.gameObject).ToArray();
            reward._textCoinChao = Under<Text>(panels[0]);
            reward._textGem = Under<Text>(panels[0]);
            reward._textEnergy = Under<Text>(panels[1]);
            reward.bundleNormal = Under<Transform>(panels[2]).gameObject;
            reward.bundleSpecial = Under<Transform>(panels[2]).gameObject;
            reward.bundleShop = AllUnder<Transform>(panels[3], 4).Select(bundle => bundle.gameObject).ToArray();
            return reward.gameObject;
        }
    }
}
