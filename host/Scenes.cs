using UnityEngine;

namespace Host
{
    /// <summary>
    /// The scenes' root objects, as the engine's scene files would make them, with the inspector data that the
    /// code cannot run without. Each builder holds what the code shows in that scene (shared/jobs.md section 0).
    /// </summary>
    public static partial class Scenes
    {
        public const string First = "LoadingFirst";

        public static void Register()
        {
            Engine.RegisterScene("LoadingFirst", LoadingFirst);
            Engine.RegisterScene("Login", Login);
            Engine.RegisterScene("Loading", () => Add<LoadingController>().typeOfLoading = 1);
            RegisterMain();
            RegisterSelectMap();
            RegisterBattles();
            RegisterServices();
            RegisterFlash();
            RegisterTutorial();
        }

        static partial void RegisterMain();

        static partial void RegisterSelectMap();

        static partial void RegisterBattles();

        static partial void RegisterServices();

        static partial void RegisterTutorial();

        /// <summary>No controller of the first commit runs Login: a new player (Tutorial 0) goes to the tutorial battle, others to Main.</summary>
        private static void Login()
        {
            GameManager.indexLoading = GameManager.Tutorial == 0 ? 1 : 0;
            UnityEngine.SceneManagement.SceneManager.LoadScene("Loading");
        }

        /// <summary>CSVReader first: its Awake makes the first-run lists that SaveGameController's Awake saves or replaces.</summary>
        private static void LoadingFirst()
        {
            CSVReader csv = Add<CSVReader>();
            csv.csvDataMission = Table("DataMission");
            csv.csvDataItems = Table("DataItems");
            csv.csvDataSpawn = Table("DataSpawn");
            csv.csvDataStage = Table("DataStage");
            csv.csvDataStatHero = Table("DataStatHero");
            csv.csvDataStatEnemies = Table("DataStatEnemies");
            csv.csvDataAttributeHeroes = Table("DataAttributeHeroes");
            csv.csvDataQualityAttribute = Table("DataQualityAttribute");
            Add<SaveGameController>();
            Add<LoadingController>().typeOfLoading = 0;
            Add<SocialController>();
            Add<AdsVideoController>();
            // The events the quests count come from every scene, so the manager stays with the kept listener.
            Add<AllMissionManager>().gameObject.AddComponent<EventManager>();
        }

        internal static T Add<T>() where T : Component
        {
            return new GameObject(typeof(T).Name).AddComponent<T>();
        }

        internal static TextAsset Table(string name)
        {
            return Resources.Load<TextAsset>(name);
        }
    }
}
