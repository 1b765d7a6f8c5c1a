// Stand-in for the Unity engine (UnityEngine): JsonUtility, with the engine's rules (public and [SerializeField] fields, no properties).
using System;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions _compact = Options(false);
        private static readonly JsonSerializerOptions _pretty = Options(true);

        public static string ToJson(object obj, bool prettyPrint = false)
        {
            return obj == null ? string.Empty : JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? _pretty : _compact);
        }

        public static T FromJson<T>(string json)
        {
            return string.IsNullOrEmpty(json) ? default(T) : JsonSerializer.Deserialize<T>(json, _compact);
        }

        private static JsonSerializerOptions Options(bool indented)
        {
            DefaultJsonTypeInfoResolver resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(UseSerializedFields);
            return new JsonSerializerOptions
            {
                WriteIndented = indented,
                NumberHandling = JsonNumberHandling.AllowReadingFromString | JsonNumberHandling.AllowNamedFloatingPointLiterals,
                TypeInfoResolver = resolver
            };
        }

        /// <summary>Objects are read and written through their serialized fields; engine object references are left out.</summary>
        private static void UseSerializedFields(JsonTypeInfo info)
        {
            // Only object contracts are rewritten, so dictionaries, lists and other collections
            // keep System.Text.Json's own handling; a Dictionary is written and read here, while
            // Unity's serializer leaves Dictionary fields out.
            if (info.Kind != JsonTypeInfoKind.Object)
            {
                return;
            }
            info.Properties.Clear();
            foreach (FieldInfo field in Engine.Fields(info.Type, false))
            {
                Type type = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
                if (typeof(Object).IsAssignableFrom(type))
                {
                    continue;
                }
                FieldInfo f = field;
                JsonPropertyInfo property = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                property.Get = o => f.GetValue(o);
                property.Set = (o, v) => f.SetValue(o, v);
                info.Properties.Add(property);
            }
            if (info.CreateObject == null && !info.Type.IsValueType && !info.Type.IsAbstract)
            {
                Type t = info.Type;
                info.CreateObject = () => Engine.New(t);
            }
        }
    }
}
