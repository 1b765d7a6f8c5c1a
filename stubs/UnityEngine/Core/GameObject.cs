// Stand-in for the Unity engine (UnityEngine): GameObject, the holder of components in the object hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        private readonly Transform _transform;
        internal bool _activeSelf = true;
        /// <summary>Root of a prefab or other asset: not in the live world, gets no messages.</summary>
        internal bool _asset;
        /// <summary>Stands in for an unset reference: GetComponent of a missing type adds it.</summary>
        internal bool _placeholder;
        internal bool _keep;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            // Unlike Unity, which gives a new GameObject a plain Transform, this stub always
            // attaches a RectTransform.
            _transform = (Transform)Attach(typeof(RectTransform));
            Engine._objects.Add(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        public Transform transform => _transform;

        public GameObject gameObject => this;

        public string tag { get; set; } = "Untagged";

        public int layer { get; set; }

        public bool isStatic { get; set; }

        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy => _activeSelf && (_transform._parent == null || _transform._parent.gameObject.activeInHierarchy);

        internal bool IsLive => !_destroyed && !_transform.Root.gameObject._asset;

        internal bool IsRunning => IsLive && activeInHierarchy;

        public void SetActive(bool value)
        {
            if (_activeSelf != value && !_destroyed)
            {
                _activeSelf = value;
                UpdateState();
            }
        }

        public bool CompareTag(string tag)
        {
            // Unity reports an error for a tag that is not defined, but this stub only compares
            // the strings.
            return this.tag == tag;
        }

        /// <summary>Sends Awake, OnEnable and OnDisable through the hierarchy after a change of state.</summary>
        internal void UpdateState()
        {
            if (Engine._suspend > 0)
            {
                return;
            }
            foreach (Component c in _components.ToArray())
            {
                (c as MonoBehaviour)?.UpdateState();
            }
            foreach (Transform child in _transform.All())
            {
                child.gameObject.UpdateState();
            }
        }

        internal Component Attach(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c._gameObject = this;
            _components.Add(c);
            if (c is MonoBehaviour)
            {
                Engine._behaviours.Add((MonoBehaviour)c);
            }
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return _transform;
            }
            if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
            {
                Debug.LogError("AddComponent: cannot add " + type.Name + " to " + name);
                return null;
            }
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!require.m_Type0.IsAbstract && Find(require.m_Type0) == null)
                {
                    AddComponent(require.m_Type0);
                }
            }
            Component c = Attach(type);
            Engine.Fill(c);
            (c as MonoBehaviour)?.UpdateState();
            return c;
        }

        private Component Find(Type type)
        {
            foreach (Component c in _components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        private Component AddIfPlaceholder(Type type)
        {
            return _placeholder && !type.IsAbstract && typeof(Component).IsAssignableFrom(type) ? AddComponent(type) : null;
        }

        internal void Collect(Type type, bool includeInactive, List<Component> found, bool firstOnly)
        {
            foreach (Component c in _components)
            {
                if (type.IsInstanceOfType(c))
                {
                    found.Add(c);
                    if (firstOnly)
                    {
                        return;
                    }
                }
            }
            foreach (Transform child in _transform.All())
            {
                if (includeInactive || child.gameObject._activeSelf)
                {
                    child.gameObject.Collect(type, includeInactive, found, firstOnly);
                    if (firstOnly && found.Count > 0)
                    {
                        return;
                    }
                }
            }
        }

        private static T[] Cast<T>(List<Component> found)
        {
            T[] result = new T[found.Count];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = (T)(object)found[i];
            }
            return result;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            // Unity returns null for a component the object lacks. On a placeholder object, this
            // stub adds that component and returns it instead, unless the type is abstract or not
            // a component.
            return Find(type) ?? AddIfPlaceholder(type);
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            List<Component> found = new List<Component>();
            Collect(typeof(T), includeInactive, found, true);
            return (T)(object)(found.Count > 0 ? found[0] : AddIfPlaceholder(typeof(T)));
        }

        public T GetComponentInParent<T>()
        {
            // Unlike Unity, whose GetComponentInParent skips inactive objects by default, this
            // walk checks every ancestor whatever its active state.
            for (Transform t = _transform; t != null; t = t._parent)
            {
                Component c = t.gameObject.Find(typeof(T));
                if (c != null)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            return Cast<T>(_components.FindAll(c => c is T));
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<Component> found = new List<Component>();
            Collect(typeof(T), includeInactive, found, false);
            return Cast<T>(found);
        }

        /// <summary>Calls the named method on every MonoBehaviour of this active object.</summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            if (IsRunning)
            {
                foreach (Component c in _components.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b != null && !b._destroyed)
                    {
                        received |= Engine.Send(b, methodName, new object[] { value }) || Engine.Send(b, methodName);
                    }
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
            }
        }
    }
}
