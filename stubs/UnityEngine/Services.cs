// Stand-in for the Unity engine's services (UnityEngine): Application (a mobile game on Android;
// OpenURL prints), SystemInfo, PlayerPrefs (in memory), JsonUtility (System.Text.Json over the fields
// Unity serializes), Resources (no assets) and Random.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        IPhonePlayer = 8,
        Android = 11
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("open " + url);
        }
    }

    public static class SystemInfo
    {
        static string deviceId;

        // Hex SHA-1 of /etc/machine-id (else of the machine name): the same on every run on one machine.
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (deviceId == null)
                {
                    string seed = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
                    deviceId = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(seed))).ToLowerInvariant();
                }
                return deviceId;
            }
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }

    // Unity's rules: public and [SerializeField] fields of the class chain (no properties, no
    // static, readonly or [NonSerialized] fields), of serializable types; enums as numbers; unknown
    // JSON fields are ignored.
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { UseFields } }
        };

        public static string ToJson(object obj)
        {
            // A top-level array or List<> is written here as a JSON array, because only object
            // kinds are limited to fields, whereas Unity's JsonUtility does not serialize a
            // top-level array or list.
            return obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        public static T FromJson<T>(string json)
        {
            return (T)JsonSerializer.Deserialize(json, typeof(T), options);
        }

        static void UseFields(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object)
            {
                return;
            }
            info.Properties.Clear();
            foreach (FieldInfo field in Fields(info.Type))
            {
                JsonPropertyInfo property = info.CreateJsonPropertyInfo(field.FieldType, field.Name);
                property.Get = field.GetValue;
                property.Set = field.SetValue;
                info.Properties.Add(property);
            }
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            List<Type> chain = new List<Type>();
            // The engine's own classes (Object, Component, MonoBehaviour...) hold nothing to serialize.
            for (Type t = type; t != null && t != typeof(object) && !(typeof(Object).IsAssignableFrom(t) && t.Assembly == typeof(Object).Assembly); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            foreach (Type t in chain)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField), false)) && !field.IsDefined(typeof(NonSerializedAttribute), false) && !field.IsInitOnly && CanSerialize(field.FieldType))
                    {
                        yield return field;
                    }
                }
            }
        }

        static bool CanSerialize(Type t)
        {
            if (t.IsArray)
            {
                t = t.GetElementType();
            }
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                t = t.GetGenericArguments()[0];
            }
            if (t.IsPrimitive || t.IsEnum || t == typeof(string))
            {
                return true;
            }
            if (typeof(Object).IsAssignableFrom(t) || typeof(IEnumerable).IsAssignableFrom(t))
            {
                return false;
            }
            return t.IsDefined(typeof(SerializableAttribute), false) || (t.IsValueType && t.Assembly == typeof(Object).Assembly);
        }
    }

    public static class Resources
    {
        // No assets here: every load finds nothing.
        public static Object Load(string path)
        {
            return null;
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        // max is exclusive.
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }
}
