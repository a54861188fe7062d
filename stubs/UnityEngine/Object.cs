// Stand-in for the Unity engine (UnityEngine): Object, the base of every engine object, with Unity's null rules
// (a destroyed object equals null and is false), deferred Destroy, Instantiate (a copy of a GameObject tree with its
// components' serialized fields) and FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal int id = ++nextId;
        internal bool isDestroyed;
        string objectName = "";

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() => objectName;
        internal virtual void SetName(string value) { objectName = value; }

        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override bool Equals(object other) => other is Object o ? this == o : other == null && isDestroyed;
        public override int GetHashCode() => id;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null), bNull = ReferenceEquals(b, null);
            if (aNull && bNull)
            {
                return true;
            }
            if (bNull)
            {
                return a.isDestroyed;
            }
            if (aNull)
            {
                return b.isDestroyed;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;

        public static void Destroy(Object obj)
        {
            if (obj != null)
            {
                EngineHost.QueueDestroy(obj);
            }
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (Object o in FindObjectsOfType(typeof(T)))
            {
                found.Add((T)o);
            }
            return found.ToArray();
        }

        static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }

        static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in EngineHost.AllObjects)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    found.Add(go);
                }
                foreach (Component c in go.components)
                {
                    if (type.IsInstanceOfType(c))
                    {
                        found.Add(c);
                    }
                }
            }
            return found.ToArray();
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Clone(original, null, (position, rotation));

        static Object Clone(Object original, Transform parent, (Vector3, Quaternion)? pose)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                // For an engine object that is neither a GameObject nor a Component, this is a
                // shallow copy: reference fields stay shared with the original and the name is
                // kept as it is. Unity instead copies the serialized fields and appends "(Clone)"
                // to the name.
                Object copy = (Object)original.MemberwiseClone();
                copy.id = ++nextId;
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(source, map);
            root.name = source.name + "(Clone)";
            Transform rt = root.transform, st = source.transform;
            if (pose.HasValue)
            {
                rt.position = pose.Value.Item1;
                rt.rotation = pose.Value.Item2;
            }
            else if (parent == null)
            {
                rt.position = st.position;
                rt.rotation = st.rotation;
            }
            else
            {
                rt.SetParent(parent, false);
            }
            foreach (KeyValuePair<object, object> pair in map)
            {
                if (pair.Key is Component sc && !(sc is Transform))
                {
                    CopyFields(sc, pair.Value, sc.GetType(), map, 0);
                }
            }
            EngineHost.SetActiveSilently(root, source.activeSelf);
            if (root.activeInHierarchy)
            {
                EngineHost.HierarchyChanged(root);
            }
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name);
            EngineHost.SetActiveSilently(copy, false);
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            Transform st = source.transform, ct = copy.transform;
            map[st] = ct;
            ct.localPosition = st.localPosition;
            ct.localRotation = st.localRotation;
            ct.localScale = st.localScale;
            foreach (Component c in source.components)
            {
                if (!(c is Transform))
                {
                    map[c] = copy.Attach(GameObject.Create(c.GetType()));
                }
            }
            foreach (Transform child in st.children)
            {
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.SetParent(ct, false);
                EngineHost.SetActiveSilently(cc, child.gameObject.activeSelf);
            }
            return copy;
        }

        internal static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));

        static void CopyFields(object source, object target, Type type, Dictionary<object, object> map, int depth)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(f) && TryCopy(f.FieldType, f.GetValue(source), map, depth, out object value))
                    {
                        f.SetValue(target, value);
                    }
                }
            }
        }

        // Unity's serialization rules: engine objects are references (remapped inside the copied tree), arrays and
        // List<> are copied element-wise, [Serializable] plain classes are deep-copied; other types are not serialized.
        static bool TryCopy(Type type, object value, Dictionary<object, object> map, int depth, out object result)
        {
            result = value;
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (value != null && map.TryGetValue(value, out object mapped))
                {
                    result = mapped;
                }
                return true;
            }
            // Every value-type field is copied whole here, including structs without
            // [Serializable] and the non-serialized fields inside structs, which Unity would leave
            // at their defaults in the copy.
            if (type.IsValueType || type == typeof(string))
            {
                return true;
            }
            if (depth > 10 || typeof(Delegate).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface)
            {
                return false;
            }
            // Array elements go through the same rules, so an array of arrays or of lists is
            // copied element by element here. Unity does not serialize nested arrays or lists, so
            // such a field would keep its default in Unity's copy.
            if (type.IsArray && type.GetArrayRank() == 1)
            {
                Type et = type.GetElementType();
                if (!TryCopy(et, null, map, depth + 1, out _))
                {
                    return false;
                }
                if (value != null)
                {
                    Array src = (Array)value;
                    Array dst = Array.CreateInstance(et, src.Length);
                    for (int i = 0; i < src.Length; i++)
                    {
                        TryCopy(et, src.GetValue(i), map, depth + 1, out object e);
                        dst.SetValue(e, i);
                    }
                    result = dst;
                }
                return true;
            }
            // As with arrays, a List<> of arrays or of lists is copied here, though Unity skips
            // such nested collections.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = type.GetGenericArguments()[0];
                if (!TryCopy(et, null, map, depth + 1, out _))
                {
                    return false;
                }
                if (value != null)
                {
                    IList dst = (IList)Activator.CreateInstance(type);
                    foreach (object item in (IList)value)
                    {
                        TryCopy(et, item, map, depth + 1, out object e);
                        dst.Add(e);
                    }
                    result = dst;
                }
                return true;
            }
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly && !type.IsGenericTypeDefinition)
            {
                if (value != null)
                {
                    object copy = GameObject.Construct(type);
                    CopyFields(value, copy, type, map, depth + 1);
                    result = copy;
                }
                return true;
            }
            return false;
        }
    }
}
