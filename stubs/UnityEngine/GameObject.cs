// Stand-in for the Unity engine (UnityEngine): GameObject, a named node holding components, with Unity's
// activation rules, component look-ups, AddComponent (with RequireComponent) and SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true;
        readonly Transform transformComponent;

        public GameObject(string name)
        {
            this.name = name;
            transformComponent = (Transform)Attach(new Transform());
            EngineHost.Register(this);
        }

        public Transform transform => transformComponent;
        public GameObject gameObject => this;
        /// <summary>
        /// This stub accepts any string as a tag. Unity throws when the tag is not defined in the
        /// project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => activeFlag;

        public bool activeInHierarchy
        {
            get
            {
                if (isDestroyed || !activeFlag)
                {
                    return false;
                }
                Transform p = transformComponent.parentTransform;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (activeFlag == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            activeFlag = value;
            if (was != activeInHierarchy)
            {
                EngineHost.HierarchyChanged(this);
            }
        }

        public bool CompareTag(string tag) => this.tag == tag;

        /// <summary>
        /// This stub returns null when the tag is not defined, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in EngineHost.AllObjects)
            {
                if (go.activeInHierarchy && go.tag == tag)
                {
                    return go;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in components)
            {
                if (c.GetType().Name == type || c.GetType().FullName == type)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            CollectInChildren(this, includeInactive, found);
            return found.ToArray();
        }

        static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components)
            {
                if (c is T t)
                {
                    found.Add(t);
                }
            }
            foreach (Transform child in go.transform.children)
            {
                CollectInChildren(child.gameObject, includeInactive, found);
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (type == null)
            {
                return null;
            }
            // This stub adds only the first type named by each RequireComponent. Unity adds every
            // type the attribute names, and it can name up to three.
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (rc.m_Type0 != null && GetComponent(rc.m_Type0) == null)
                {
                    AddComponent(rc.m_Type0);
                }
            }
            // This stub makes no DisallowMultipleComponent check, so it attaches a second such
            // component. Unity refuses it and returns null.
            Component c = Attach(Create(type));
            if (activeInHierarchy)
            {
                c.Refresh();
            }
            return c;
        }

        internal Component Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
            EngineHost.Register(c);
            return c;
        }

        // Unity's serializer leaves no serialized field of a [Serializable] plain class null: it makes one.
        internal static Component Create(Type type)
        {
            Component c = (Component)Construct(type);
            for (Type t = type; t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Type ft = f.FieldType;
                    if (Object.IsSerialized(f) && f.GetValue(c) == null && ft.IsClass && !ft.IsAbstract && ft.IsDefined(typeof(SerializableAttribute), false)
                        && !typeof(Object).IsAssignableFrom(ft) && ft.Assembly != typeof(object).Assembly)
                    {
                        f.SetValue(c, Construct(ft));
                    }
                }
            }
            return c;
        }

        // Components without a parameterless constructor are made without running one, as Unity does.
        internal static object Construct(Type type)
        {
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type);
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            if (activeInHierarchy)
            {
                foreach (Component c in components.ToArray())
                {
                    if (c is MonoBehaviour b && !b.isDestroyed && EngineHost.Call(b, methodName, value, -1))
                    {
                        received = true;
                    }
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }
}
