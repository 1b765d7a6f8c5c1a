// Stand-in for the Unity engine (UnityEngine): Engine's object work: Instantiate (clone with serialized fields) and placeholders for unset references.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static partial class Engine
    {
        private static readonly Type[] _baseTypes = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject), typeof(object) };
        private static readonly Dictionary<Tuple<Type, bool>, List<FieldInfo>> _fields = new Dictionary<Tuple<Type, bool>, List<FieldInfo>>();
        internal static readonly HashSet<Type> _filling = new HashSet<Type>();

        /// <summary>Types from the engine and plug-ins (not the project's own code, which the host wires).</summary>
        private static bool IsEngineType(Type type)
        {
            string ns = type.Namespace;
            return ns != null && !ns.StartsWith("Framework") && !ns.StartsWith("TelraNor") && !ns.StartsWith("Obreria");
        }

        internal static object New(Type type)
        {
            return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
        }

        /// <summary>Whether the engine would store a value of this type in a serialized field.</summary>
        internal static bool IsSerializable(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }
            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 && IsSerializable(type.GetElementType());
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializable(type.GetGenericArguments()[0]);
            }
            if (typeof(Delegate).IsAssignableFrom(type) || type.IsInterface || type.IsAbstract
                || type.Namespace != null && type.Namespace.StartsWith("System"))
            {
                return false;
            }
            return type.IsValueType || type.IsDefined(typeof(SerializableAttribute), false) || type.Namespace != null && type.Namespace.StartsWith("UnityEngine");
        }

        /// <summary>
        /// The serialized fields of a type, base classes first: public or [SerializeField], not [NonSerialized].
        /// With engineState, every field of engine and plug-in classes counts too (their state is native in the engine).
        /// </summary>
        internal static List<FieldInfo> Fields(Type type, bool engineState)
        {
            Tuple<Type, bool> key = Tuple.Create(type, engineState);
            List<FieldInfo> fields;
            if (_fields.TryGetValue(key, out fields))
            {
                return fields;
            }
            fields = new List<FieldInfo>();
            for (Type t = type; t != null && Array.IndexOf(_baseTypes, t) < 0; t = t.BaseType)
            {
                bool all = engineState && IsEngineType(t);
                List<FieldInfo> own = new List<FieldInfo>();
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && IsSerializable(f.FieldType)
                        && (f.IsPublic || all || f.IsDefined(typeof(SerializeField), false)))
                    {
                        own.Add(f);
                    }
                }
                fields.InsertRange(0, own);
            }
            _fields[key] = fields;
            return fields;
        }

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, bool place, Vector3 position, Quaternion rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject;
            if (ReferenceEquals(source, null) && original is Component)
            {
                source = ((Component)original).gameObject;
            }
            if (ReferenceEquals(source, null))
            {
                return original.CloneAsset();
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone;
            _suspend++;
            try
            {
                clone = CloneTree(source, map);
                clone.name = source.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    Behaviour behaviour = pair.Key as Behaviour;
                    if (behaviour != null)
                    {
                        ((Behaviour)pair.Value).enabled = behaviour.enabled;
                    }
                    if (pair.Key is Component && !(pair.Key is Transform))
                    {
                        CopyFields(pair.Key, pair.Value, map, 0);
                    }
                }
                if (parent != null)
                {
                    clone.transform.SetParent(parent, worldSpace);
                }
                if (place)
                {
                    clone.transform.position = position;
                    clone.transform.rotation = rotation;
                }
            }
            finally
            {
                _suspend--;
            }
            clone.UpdateState();
            return map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject clone = new GameObject(source.name);
            clone.tag = source.tag;
            clone.layer = source.layer;
            clone.isStatic = source.isStatic;
            clone._activeSelf = source._activeSelf;
            clone._placeholder = source._placeholder;
            Transform from = source.transform, to = clone.transform;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            ((RectTransform)to).sizeDelta = ((RectTransform)from).sizeDelta;
            map[source] = clone;
            map[from] = to;
            foreach (Component c in source._components)
            {
                if (!(c is Transform))
                {
                    map[c] = clone.Attach(c.GetType());
                }
            }
            foreach (Transform child in from._children)
            {
                CloneTree(child.gameObject, map).transform.Adopt(to, false);
            }
            foreach (Transform child in from._hidden)
            {
                CloneTree(child.gameObject, map).transform.Adopt(to, true);
            }
            return clone;
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in Fields(source.GetType(), true))
            {
                f.SetValue(target, CopyValue(f.GetValue(source), map, depth));
            }
        }

        /// <summary>Copies a serialized value; references into the cloned hierarchy point at the clone.</summary>
        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            Object obj = value as Object;
            if (!ReferenceEquals(obj, null))
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth), i);
                }
                return copy;
            }
            IList list = value as IList;
            if (list != null)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map, depth));
                }
                return copy;
            }
            if (depth >= 10)
            {
                return null;
            }
            object nested = New(value.GetType());
            CopyFields(value, nested, map, depth + 1);
            return nested;
        }

        private static bool IsEngineObject(Type type)
        {
            return typeof(Object).IsAssignableFrom(type) && IsEngineType(type);
        }

        /// <summary>
        /// Gives each unset serialized field of an engine or plug-in object type a blank placeholder, and each unset
        /// array of such a type 16 of them. A type already being filled further up is left null.
        /// </summary>
        internal static void Fill(Object owner)
        {
            // Unlike Unity, where an unassigned object reference in a serialized field stays null
            // and an unset array loads as empty, this stub gives such a field a placeholder object
            // and such an array 16 placeholders. A type already being filled higher in the call
            // chain is skipped, which stops the recursion through Placeholder.
            Type type = owner.GetType();
            if (!_filling.Add(type))
            {
                return;
            }
            try
            {
                GameObject host = owner is Component ? ((Component)owner).gameObject : null;
                foreach (FieldInfo f in Fields(type, false))
                {
                    Type fieldType = f.FieldType;
                    if (f.GetValue(owner) != null)
                    {
                        continue;
                    }
                    if (IsEngineObject(fieldType))
                    {
                        f.SetValue(owner, Placeholder(fieldType, host, f.Name));
                    }
                    else if (fieldType.IsArray && IsEngineObject(fieldType.GetElementType()))
                    {
                        Array array = Array.CreateInstance(fieldType.GetElementType(), 16);
                        for (int i = 0; i < array.Length; i++)
                        {
                            array.SetValue(Placeholder(fieldType.GetElementType(), host, f.Name + i), i);
                        }
                        f.SetValue(owner, array);
                    }
                }
            }
            finally
            {
                _filling.Remove(type);
            }
        }

        /// <summary>
        /// A blank object of the type. Placeholder GameObjects are hidden children of the owner's object
        /// (or assets when there is none) and answer GetComponent by adding the component.
        /// </summary>
        internal static Object Placeholder(Type type, GameObject owner, string name)
        {
            if (_filling.Contains(type) || type.IsAbstract || Array.IndexOf(_baseTypes, type) >= 0)
            {
                return null;
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = new GameObject(name);
                go._placeholder = true;
                if (ReferenceEquals(owner, null))
                {
                    go._asset = true;
                }
                else
                {
                    go.transform.Adopt(owner.transform, true);
                }
                // For a component type, the result is a component on a new hidden object, where
                // Unity would leave the field null.
                return type == typeof(GameObject) ? go : (Object)go.GetComponent(type);
            }
            Object blank = (Object)New(type);
            blank.name = name;
            Fill(blank);
            return blank;
        }
    }
}
