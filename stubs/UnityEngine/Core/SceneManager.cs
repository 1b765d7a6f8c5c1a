// Stand-in for the Unity engine (UnityEngine): UnityEngine.SceneManagement SceneManager and Scene; the loads run in Engine.Tick.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name)
        {
            this.name = name;
        }

        public string name { get; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return new Scene(Engine._activeScene);
        }

        /// <summary>Loads the scene at the end of the current frame.</summary>
        public static void LoadScene(string sceneName)
        {
            Engine.RequestScene(sceneName, null);
        }

        /// <summary>Loads the scene on a later frame, once allowSceneActivation is true.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation operation = new AsyncOperation();
            Engine.RequestScene(sceneName, operation);
            return operation;
        }
    }
}
