/*
 * Registers the SelectMap and MapExtension scenes and the map-side prefabs: stage window, cup,
 * shop, chest, wheel, missions, dead city and ChaoGate, plus blank enemy skeleton assets. Most
 * builders start from Under<T>(null), which gives a root object, and fill it with Under and
 * AllUnder. Those helpers make one new child per call, and the Main part of the class uses them
 * too. The stage window, mission row and resource flies are registered without a path and kept in
 * locals, then handed to the screens that show them. Pick and ShopCards build the parts that two
 * screens share.
 */
using System.Linq;
using Framework.Util;
using Obreria;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The map and stage picker, the island, and the shop, wheel, quest and lobby screens they and Main open.
    /// </summary>
    public static partial class Scenes
    {
        /// <summary>
        /// The hero count. It sizes the hero arrays, the per-hero assets and the cards across the
        /// class.
        /// </summary>
        private const int Heroes = 8;

        /// <summary>Entries in a shop's stock (DataController.ListItemRefresh, ListItemChaoGate), a card each.</summary>
        private const int ShopStock = 6;

        static partial void RegisterSelectMap()
        {
            // Registers blank enemy skeleton assets, from EnemySkeleton/0 to EnemySkeleton/84.
            for (int i = 0; i < 85; i++)
            {
                Engine.RegisterAsset("EnemySkeleton/" + i, ScriptableObject.CreateInstance<SkeletonDataAsset>());
            }
            GameObject window = Engine.RegisterPrefab(null, WindowStage);
            // The stage prefab is an Image object with StageController added to that same object.
            Engine.RegisterPrefab("SelectMap/Stage", () => Under<Image>(null).gameObject.AddComponent<StageController>().gameObject);
            Engine.RegisterPrefab("SelectMap/CollectCup", () => Cup().gameObject);
            Engine.RegisterPrefab("SelectMap/NotificeEnergy", () => Under<NotificeEnergy>(null).gameObject);
            Engine.RegisterPrefab("SelectMap/systemShop", () => Shop().gameObject);
            Engine.RegisterPrefab("SelectMap/InfoBuyItem", () => Under<InfoBuyItem>(null).gameObject);
            Engine.RegisterPrefab("SelectMap/OpenChest", () => Chest().gameObject);
            Engine.RegisterPrefab("SelectMap/LuckyCircle", () => Wheel().gameObject);
            GameObject row = Engine.RegisterPrefab(null, () => Under<MissionController>(null).gameObject);
            // There is one fly prefab per resource: index 0 coin, 1 gem, 2 soul, the same order
            // Missions uses when it hands them out.
            GameObject[] flies = new GameObject[3];
            for (int i = 0; i < flies.Length; i++)
            {
                // This copies the loop variable. The for loop shares one variable across
                // iterations, so a builder that read i directly would see 3, its value after the
                // loop.
                int type = i;
                flies[i] = Engine.RegisterPrefab(null, () =>
                {
                    ResourcesFly fly = Under<ResourcesFly>(null);
                    fly.type = type;
                    return fly.gameObject;
                });
            }
            Engine.RegisterPrefab("SelectMap/systemMission", () => Missions(row, flies).gameObject);
            Engine.RegisterPrefab("SelectMap/DeadCity", () => DeadCity().gameObject);
            Engine.RegisterPrefab("SelectMap/ChaoGate", () =>
            {
                // The shop is built under a ChaoGateController root, and the builder returns that
                // parent. The prefab's root is the gate, with the shop as its child.
                ShopChaoGateController shop = Under<ShopChaoGateController>(Under<ChaoGateController>(null));
                // Passing 3 puts each card's fourth count text under panel 3, the same panel as
                // its third.
                shop.itemShops = ShopCards(shop, 3);
                foreach (ItemShop card in shop.itemShops)
                {
                    card._shopChaoGate = shop;
                }
                return shop.transform.parent.gameObject;
            });
            Engine.RegisterScene("SelectMap", () => SelectMap(window));
            Engine.RegisterScene("MapExtension", () =>
            {
                MapExtensionController island = Add<MapExtensionController>();
                SetField(Under<BuildingTrigger>(island), "_mapExtension", island);
            });
        }

        private static void SelectMap(GameObject window)
        {
            SelectMapController select = Add<SelectMapController>();
            select.WindowStage = window;
            select.map = new GameObject[5];
            // The loop runs map.Length + 1 times. Indices 0 to 4 make the five normal maps, and
            // the extra pass at 5 makes the Freeman Island map, which the conditional converts to
            // MapController.
            for (int i = 0; i <= select.map.Length; i++)
            {
                MapController map = i < select.map.Length ? Under<MapController>(select) : Under<MapFreemanIsland>(select);
                map.gameObject.AddComponent<Button>();
                map._selectMap = select;
                if (i < select.map.Length)
                {
                    // A copy per iteration, so each button's listener calls OnclickMap with its
                    // own index, not the final loop value.
                    int id = i;
                    map.gameObject.name = "mapButton" + i;
                    map.GetComponent<Button>().onClick.AddListener(() => select.OnclickMap(id));
                    // The Key calls chain. "unlock" gets "start" at one third and "end" at two
                    // thirds of DefaultDuration, then "born" gets "paper" half way.
                    map.skeletonMap = Key(Key(Under<SkeletonGraphic>(map), "unlock", "start", "end"), "born", "paper");
                    select.map[i] = map.gameObject;
                }
                else
                {
                    select.mapFreemanIsland = map.gameObject;
                }
            }
            Add<LoadingFlashController>().type = 1;
        }

        private static GameObject WindowStage()
        {
            WindowStageController stage = Under<WindowStageController>(null);
            stage._infoStage = Under<InfoStage>(stage);
            stage.btnStart = OnClick.Under(stage, "btnStart", stage, "OnclickStart").gameObject;
            // Board 0 is the stage window's hero picker; the dead city uses board 1.
            stage._pickhero = Pick(stage, 0);
            stage._pickhero._window = stage;
            stage.systemMain = new[] { Resources.Load<GameObject>("SelectMap/systemHero") };
            stage.textMission = Under<TextMissionGamePlay>(stage);
            // The three mission texts and two challenge texts are created under the stage itself,
            // not under the mission text object.
            stage.textMission.textMission = AllUnder<Text>(stage, 3);
            stage.textMission.textChallenge = AllUnder<Text>(stage, 2);
            return stage.gameObject;
        }

        private static PickHero Pick(Component parent, int board)
        {
            PickHero pick = Under<PickHero>(parent);
            pick.typeBoard = board;
            // Four arrays of Heroes entries each: a frame, an icon, an energy clip and an energy
            // text per hero.
            pick.FrameHero = AllUnder<Image>(pick, Heroes);
            pick.ImageIconHero = AllUnder<Image>(pick, Heroes);
            pick.clipEnergyHero = AllUnder<Image>(pick, Heroes);
            pick.textEnergyHero = AllUnder<Text>(pick, Heroes);
            return pick;
        }

        private static CollectCup Cup()
        {
            CollectCup cup = Under<CollectCup>(null);
            cup._SetIt = Under<SetDataItemsInGame>(cup);
            cup.card = AllUnder<Image>(cup, 3);
            cup.IconBonus = AllUnder<Image>(cup, 3);
            cup.textBonus = AllUnder<Text>(cup, 3);
            cup.allHideCard = new GameObject[3];
            cup.btnvideo = new GameObject[3];
            // There are three cards, and each one's hidden cover and video button are created as
            // siblings directly under the cup.
            for (int i = 0; i < 3; i++)
            {
                cup.allHideCard[i] = Under<Image>(cup).gameObject;
                cup.btnvideo[i] = Under<Button>(cup).gameObject;
            }
            return cup;
        }

        private static SystemShopController Shop()
        {
            SystemShopController shop = Under<SystemShopController>(null);
            shop._SetIt = Under<SetDataItemsInGame>(shop);
            // The chest, bundle and hero bundle tabs get back references to the shop. The facility
            // tab is only created.
            Under<ShopChest>(shop)._ShopCon = shop;
            Under<ShopBundle>(shop)._ShopCon = shop;
            Under<ShopBundleHero>(shop)._ShopCon = shop;
            Under<ShopFacility>(shop);
            shop.itemShops = ShopCards(shop, 4);
            foreach (ItemShop card in shop.itemShops)
            {
                card._shopCon = shop;
            }
            return shop;
        }

        /// <summary>
        /// The shop's cards, one per stock entry: a panel per kind of entry, the one at materialPanel showing
        /// materials and the fourth count; a sold-out cover and the price.
        /// </summary>
        private static ItemShop[] ShopCards(Component shop, int materialPanel)
        {
            // There are ShopStock cards, each with five panels. The first three count texts go
            // under panels 0 to 2 and the fourth under materialPanel, which is 4 for the main
            // shop.
            ItemShop[] cards = AllUnder<ItemShop>(shop, ShopStock);
            foreach (ItemShop card in cards)
            {
                card.gameObject.AddComponent<Button>();
                card.AllItem = AllUnder<Transform>(card, 5).Select(panel => panel.gameObject).ToArray();
                card.textNumberShop = new Text[4];
                for (int i = 0; i < card.textNumberShop.Length; i++)
                {
                    card.textNumberShop[i] = Under<Text>(card.AllItem[i < 3 ? i : materialPanel].transform);
                }
                card.btnSoldOut = Under<Transform>(card).gameObject;
                card.textPrice = Under<Text>(card);
            }
            return cards;
        }

        /// <summary>The chest's art: each opening animation has its "open" key half way.</summary>
        private static OpenChest Chest()
        {
            OpenChest chest = Under<OpenChest>(null);
            chest.skeletonBox = Under<SkeletonGraphic>(chest);
            // Eight opening animations, attack0 to attack7, each get an "open" event half way.
            for (int i = 0; i < 8; i++)
            {
                Key(chest.skeletonBox, "attack" + i, "open");
            }
            chest.Card = AllUnder<CardChest>(chest, 10);
            foreach (CardChest card in chest.Card)
            {
                // Each chest card gets its own item data component, added to the card's object.
                card._SetIt = card.gameObject.AddComponent<SetDataItemsInGame>();
            }
            return chest;
        }

        private static LuckyCircle Wheel()
        {
            LuckyCircle wheel = Under<LuckyCircle>(null);
            wheel.wheelPartsParent = Under<Transform>(wheel);
            // One LuckyChild is created per configured prize. The returned array is discarded, and
            // the children remain under wheelPartsParent.
            AllUnder<LuckyChild>(wheel.wheelPartsParent, FortuneWheelConfig.Instance.prizes.Length);
            return wheel;
        }

        private static SystemMissionController Missions(GameObject row, GameObject[] flies)
        {
            SystemMissionController missions = Under<SystemMissionController>(null);
            MissionSystem system = Under<MissionSystem>(missions);
            MissionDaily daily = Under<MissionDaily>(missions);
            missions.systemAll = new[] { system.gameObject, daily.gameObject };
            // Two on buttons and two off buttons, one pair per tab in systemAll.
            missions.btnOn = new[] { Under<Button>(missions).gameObject, Under<Button>(missions).gameObject };
            missions.btnOff = new[] { Under<Button>(missions).gameObject, Under<Button>(missions).gameObject };
            system._systemMissionCon = daily._systemMissionCon = missions;
            // Both tabs share the one mission row object passed in.
            system.bgMission = daily.bgMission = row;
            // Six content slots, created under the system tab only.
            system.content = AllUnder<Transform>(system, 6);
            missions._coinFly = flies[0];
            missions._gemFly = flies[1];
            missions._soulFly = flies[2];
            return missions;
        }

        private static DeadCityController DeadCity()
        {
            DeadCityController deadCity = Under<DeadCityController>(null);
            deadCity._pickHero = Pick(deadCity, 1);
            deadCity.systemHero = Resources.Load<GameObject>("SelectMap/systemHero");
            return deadCity;
        }

        /// <summary>A new object with a T, under parent (none: a root).</summary>
        private static T Under<T>(Component parent) where T : Component
        {
            GameObject go = new GameObject(typeof(T).Name);
            go.transform.SetParent(parent == null ? null : parent.transform);
            // Every GameObject already has a Transform and Unity won't add a second one. So for
            // Transform the existing one is returned, and AddComponent isn't called.
            return typeof(T) == typeof(Transform) ? (T)(Component)go.transform : go.AddComponent<T>();
        }

        private static T[] AllUnder<T>(Component parent, int count) where T : Component
        {
            // Calls Under count times, so each entry is a separate new child. A count of zero
            // gives an empty array, and a negative count throws when the array is created.
            T[] all = new T[count];
            for (int i = 0; i < count; i++)
            {
                all[i] = Under<T>(parent);
            }
            return all;
        }
    }
}
