// Stand-in for the Unity engine (UnityEngine): Engine, the player loop that a host ticks, with messages, invokes, scenes and assets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The engine's own part: the host registers scenes and assets and calls Tick once a frame.
    /// </summary>
    public static partial class Engine
    {
        private sealed class Invocation
        {
            public MonoBehaviour Owner;
            public string Name;
            public float Time;
            public float Repeat;
            public int Frame;
            public bool Cancelled;
        }

        internal static readonly List<GameObject> _objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<Invocation> _invokes = new List<Invocation>();
        private static readonly List<KeyValuePair<Object, float>> _pendingDestroy = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
        private static readonly List<string> _sceneOrder = new List<string>();
        private static readonly Dictionary<string, Object> _assets = new Dictionary<string, Object>();
        private static readonly Dictionary<Tuple<Type, string, int>, MethodInfo> _methods = new Dictionary<Tuple<Type, string, int>, MethodInfo>();
        /// <summary>While above zero (a scene or prefab is being built) Awake/OnEnable/OnDisable are held back.</summary>
        internal static int _suspend;
        internal static string _activeScene = string.Empty;
        private static string _pendingScene;
        private static AsyncOperation _pendingOperation;
        private static int _pendingAfterFrame;
        private static string _dataPath;
        private static string _resourcesPath;

        /// <summary>Raised once a frame after LateUpdate; Time.deltaTime is set.</summary>
        public static event Action FrameUpdate;

        public static bool HasQuit { get; private set; }

        /// <summary>The folder behind Application.persistentDataPath: GAME_DATA_DIR, else under local application data.</summary>
        public static string DataPath
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                return _dataPath ?? (string.IsNullOrEmpty(env)
                    ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game")
                    : env);
            }
            set
            {
                _dataPath = value;
                PlayerPrefs.Unload();
            }
        }

        /// <summary>The project's Resources folder: GAME_RESOURCES, else the first Resources folder above the program or the current directory.</summary>
        public static string ResourcesPath
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("GAME_RESOURCES");
                if (_resourcesPath != null || !string.IsNullOrEmpty(env))
                {
                    return _resourcesPath ?? env;
                }
                foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
                {
                    for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                    {
                        string path = Path.Combine(dir.FullName, "Resources");
                        if (Directory.Exists(path))
                        {
                            return path;
                        }
                    }
                }
                return Path.Combine(Directory.GetCurrentDirectory(), "Resources");
            }
            set { _resourcesPath = value; }
        }

        /// <summary>Runs one frame.</summary>
        public static void Tick(float deltaTime)
        {
            Time.unscaledDeltaTime = deltaTime;
            // No cap is applied; Unity limits the frame's delta to Time.maximumDeltaTime, a third
            // of a second by default.
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += deltaTime;
            Time.frameCount++;
            // Start comes before the physics step, so an object made last frame has started before its first contact.
            foreach (MonoBehaviour b in _behaviours.ToArray())
            {
                if (b._on && !b._started)
                {
                    b._started = true;
                    Send(b, "Start");
                }
            }
            // No FixedUpdate message is sent, and triggers are checked once per frame instead of
            // on Unity's fixed timestep.
            Physics2D.StepTriggers();
            SendToStarted("Update");
            foreach (Coroutine c in _coroutines.ToArray())
            {
                c.Step();
            }
            _coroutines.RemoveAll(c => c._done);
            RunInvokes();
            SendToStarted("LateUpdate");
            if (FrameUpdate != null)
            {
                foreach (Action handler in FrameUpdate.GetInvocationList())
                {
                    try
                    {
                        handler();
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(e);
                    }
                }
            }
            LoadPendingScene();
            DestroyPending();
            Input.EndFrame();
        }

        /// <summary>Registers the builder that makes a scene's root objects; messages are held until it returns.</summary>
        public static void RegisterScene(string name, Action build)
        {
            if (!_scenes.ContainsKey(name))
            {
                _sceneOrder.Add(name);
            }
            _scenes[name] = build;
        }

        /// <summary>Registers an asset for Resources.Load; a GameObject becomes a prefab (outside the live world).</summary>
        public static void RegisterAsset(string path, Object asset)
        {
            _assets[path] = asset;
            GameObject go = asset as GameObject;
            if (!ReferenceEquals(go, null))
            {
                go.transform.Adopt(null, false);
                go._asset = true;
                go.UpdateState();
            }
        }

        /// <summary>
        /// Builds a prefab with messages held back (its components get no Awake), makes it an asset and,
        /// when path is not null, registers it for Resources.Load. Instantiate makes live clones of it.
        /// </summary>
        public static GameObject RegisterPrefab(string path, Func<GameObject> build)
        {
            GameObject prefab;
            _suspend++;
            try
            {
                prefab = build();
            }
            finally
            {
                _suspend--;
            }
            prefab.transform.Adopt(null, false);
            prefab._asset = true;
            if (path != null)
            {
                _assets[path] = prefab;
            }
            Wake();
            return prefab;
        }

        /// <summary>Sends the held-back Awake/OnEnable to the live objects.</summary>
        private static void Wake()
        {
            foreach (GameObject go in _objects.ToArray())
            {
                if (go.transform._parent == null && go.IsLive)
                {
                    go.UpdateState();
                }
            }
        }

        internal static Object Asset(string path)
        {
            Object asset;
            return _assets.TryGetValue(path, out asset) ? asset : null;
        }

        /// <summary>Sends OnApplicationQuit to every running behaviour, writes the PlayerPrefs and sets HasQuit.</summary>
        public static void Quit()
        {
            SendToRunning("OnApplicationQuit", null);
            PlayerPrefs.Save();
            HasQuit = true;
        }

        public static void Pause(bool paused)
        {
            SendToRunning("OnApplicationPause", new object[] { paused });
        }

        public static void Focus(bool focused)
        {
            SendToRunning("OnApplicationFocus", new object[] { focused });
        }

        /// <summary>
        /// For tests: ends every object (OnDisable, OnDestroy), drops scenes, assets, timers and handlers, resets
        /// time and input, and starts the random sequence over, so a test's battle plays the same each run.
        /// </summary>
        public static void Reset()
        {
            Random.InitState(0);
            foreach (GameObject go in _objects.ToArray())
            {
                if (!go._destroyed)
                {
                    End(go);
                }
            }
            foreach (GameObject go in _objects)
            {
                go._destroyed = true;
                foreach (Component c in go._components)
                {
                    c._destroyed = true;
                }
            }
            _objects.Clear();
            _behaviours.Clear();
            _coroutines.Clear();
            _invokes.Clear();
            _pendingDestroy.Clear();
            _scenes.Clear();
            _sceneOrder.Clear();
            _assets.Clear();
            Resources.Clear();
            _filling.Clear();
            _suspend = 0;
            _activeScene = string.Empty;
            _pendingScene = null;
            _pendingOperation = null;
            FrameUpdate = null;
            HasQuit = false;
            Time.timeScale = 1f;
            Time.deltaTime = Time.unscaledDeltaTime = Time.time = Time.unscaledTime = 0f;
            Time.frameCount = 0;
            Input.Reset();
            PlayerPrefs.Unload();
            Social.Reset();
            Debug.unityLogger.logEnabled = true;
        }

        private static MethodInfo Method(Type type, string name, int parameters)
        {
            Tuple<Type, string, int> key = Tuple.Create(type, name, parameters);
            MethodInfo method;
            if (!_methods.TryGetValue(key, out method))
            {
                for (Type t = type; method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == parameters)
                        {
                            method = m;
                            break;
                        }
                    }
                }
                _methods[key] = method;
            }
            return method;
        }

        /// <summary>Calls a message method found by reflection; false when the behaviour has none. Exceptions are logged.</summary>
        internal static bool Send(MonoBehaviour target, string name, object[] args = null)
        {
            MethodInfo method = Method(target.GetType(), name, args == null ? 0 : args.Length);
            if (method == null)
            {
                return false;
            }
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
            catch (ArgumentException)
            {
                return false;
            }
            return true;
        }

        private static void SendToStarted(string name)
        {
            foreach (MonoBehaviour b in _behaviours.ToArray())
            {
                if (b._on && b._started)
                {
                    Send(b, name);
                }
            }
        }

        private static void SendToRunning(string name, object[] args)
        {
            foreach (MonoBehaviour b in _behaviours.ToArray())
            {
                if (b._on)
                {
                    Send(b, name, args);
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null || !owner.gameObject.IsRunning)
            {
                Debug.LogError("Coroutine couldn't be started on " + owner.name + (routine == null ? ": routine is null" : ": the game object is inactive"));
                return null;
            }
            Coroutine c = new Coroutine(owner, routine);
            _coroutines.Add(c);
            c.Step();
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in _coroutines)
            {
                if (ReferenceEquals(c._owner, owner) && (routine == null || c._routine == routine))
                {
                    c.Stop();
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string name, float time, float repeat)
        {
            _invokes.Add(new Invocation { Owner = owner, Name = name, Time = Time.time + time, Repeat = repeat, Frame = Time.frameCount });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string name)
        {
            foreach (Invocation i in _invokes)
            {
                if (ReferenceEquals(i.Owner, owner) && (name == null || i.Name == name))
                {
                    i.Cancelled = true;
                }
            }
            _invokes.RemoveAll(i => i.Cancelled);
        }

        private static void RunInvokes()
        {
            foreach (Invocation i in _invokes.ToArray())
            {
                if (i.Cancelled || Time.frameCount <= i.Frame || Time.time < i.Time)
                {
                    continue;
                }
                // A repeat rate of zero or below gives a one-shot call here; Unity's
                // InvokeRepeating rejects such a rate.
                if (i.Repeat > 0f)
                {
                    i.Time += i.Repeat;
                }
                else
                {
                    i.Cancelled = true;
                    _invokes.Remove(i);
                }
                if (!Send(i.Owner, i.Name))
                {
                    Debug.LogError("Trying to Invoke method: " + i.Owner.GetType().Name + "." + i.Name + " couldn't be called.");
                }
            }
        }

        internal static void RequestScene(string name, AsyncOperation operation)
        {
            _pendingScene = name;
            _pendingOperation = operation;
            _pendingAfterFrame = operation == null ? -1 : Time.frameCount;
        }

        private static void LoadPendingScene()
        {
            if (_pendingScene == null || Time.frameCount <= _pendingAfterFrame)
            {
                return;
            }
            AsyncOperation operation = _pendingOperation;
            if (operation != null && !operation.allowSceneActivation)
            {
                operation.progress = 0.9f;
                return;
            }
            string name = _pendingScene;
            _pendingScene = null;
            _pendingOperation = null;
            LoadScene(name);
            if (operation != null)
            {
                operation.progress = 1f;
                operation.isDone = true;
            }
        }

        /// <summary>Ends the objects not kept with DontDestroyOnLoad, builds the scene, then sends OnLevelWasLoaded.</summary>
        private static void LoadScene(string name)
        {
            foreach (GameObject go in _objects.ToArray())
            {
                if (go.transform._parent == null && go.IsLive && !go._keep)
                {
                    DestroyNow(go);
                }
            }
            _activeScene = name;
            Action build;
            // When the name is unknown, the old objects are already gone and _activeScene already
            // names the missing scene; Unity logs the error and keeps the current scene.
            if (!_scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
                return;
            }
            _suspend++;
            try
            {
                build();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
            finally
            {
                _suspend--;
            }
            Wake();
            // The level index is the scene's place in registration order, where Unity uses its
            // index in the build settings.
            SendToRunning("OnLevelWasLoaded", new object[] { _sceneOrder.IndexOf(name) });
        }

        internal static void DestroyLater(Object obj, float delay)
        {
            _pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        private static void DestroyPending()
        {
            List<KeyValuePair<Object, float>> due = _pendingDestroy.FindAll(p => p.Value <= Time.time);
            _pendingDestroy.RemoveAll(p => p.Value <= Time.time);
            foreach (KeyValuePair<Object, float> p in due)
            {
                DestroyNow(p.Key);
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (obj._destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if (!ReferenceEquals(go, null))
            {
                End(go);
                go.transform.Adopt(null, false);
            }
            else if (!ReferenceEquals(component, null))
            {
                // A Transform is left alone without any message; Unity reports an error when asked
                // to destroy one.
                if (!(component is Transform))
                {
                    End(component);
                    component.gameObject._components.Remove(component);
                }
            }
            else
            {
                obj._destroyed = true;
            }
        }

        private static void End(GameObject go)
        {
            foreach (Component c in go._components.ToArray())
            {
                End(c);
            }
            foreach (Transform child in go.transform.All())
            {
                End(child.gameObject);
            }
            go._destroyed = true;
            _objects.Remove(go);
        }

        private static void End(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null)
            {
                if (b._on)
                {
                    b._on = false;
                    Send(b, "OnDisable");
                }
                if (b._awoken)
                {
                    Send(b, "OnDestroy");
                }
                StopCoroutines(b, null);
                CancelInvoke(b, null);
                _behaviours.Remove(b);
            }
            c._destroyed = true;
        }

        internal static IEnumerable<Object> Find(Type type)
        {
            foreach (GameObject go in _objects.ToArray())
            {
                if (!go.IsRunning)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                }
                foreach (Component c in go._components.ToArray())
                {
                    if (type.IsInstanceOfType(c))
                    {
                        yield return c;
                    }
                }
            }
        }
    }
}
