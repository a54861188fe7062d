// Stand-in for the Unity engine (UnityEngine): EngineHost, the stand-in-only host API that plays the engine's frame
// loop (posted actions, physics and triggers, Start/Update, coroutines, LateUpdate, LateFrame, deferred destroys) and
// the life-cycle calls of MonoBehaviour, found by name whatever their access.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameTime = 1f / 30f;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        static readonly List<Collider> colliders = new List<Collider>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();
        static List<Action> posted = new List<Action>();
        static double now;

        public static event Action LateFrame;

        public static IEnumerable<GameObject> AllObjects => objects.ToArray();

        public static void Post(Action action) => posted.Add(action);

        public static void Run(float seconds)
        {
            int frames = Mathf.RoundToInt(seconds * 30);
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            // Each frame lasts exactly FrameTime of game time, scaled by timeScale; in Unity
            // deltaTime follows the real time the frame took.
            float dt = FrameTime * Time.timeScale;
            Time.deltaTime = dt;
            now += dt;
            Time.time = (float)now;
            Time.frameCount++;
            List<Action> actions = posted;
            posted = new List<Action>();
            foreach (Action a in actions)
            {
                Guard(a);
            }
            // Each body moves once per frame by the frame's dt; Unity steps physics in fixed steps
            // of fixedDeltaTime, zero or more times a frame, with FixedUpdate before each.
            foreach (Rigidbody rb in bodies.ToArray())
            {
                if (!rb.isDestroyed)
                {
                    rb.Step(dt);
                }
            }
            Triggers();
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.onState && !b.started && !b.isDestroyed)
                {
                    b.started = true;
                    if (Invoke(b, "Start", null, 0, out _) is IEnumerator routine)
                    {
                        StartCoroutine(b, routine, null);
                    }
                }
            }
            RunBehaviours("Update");
            RunCoroutines(false);
            RunBehaviours("LateUpdate");
            if (LateFrame != null)
            {
                foreach (Delegate d in LateFrame.GetInvocationList())
                {
                    Guard((Action)d);
                }
            }
            RunCoroutines(true);
            while (destroyQueue.Count > 0)
            {
                Object[] queue = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in queue)
                {
                    DestroyNow(o);
                }
            }
        }

        public static void ApplicationPause(bool paused)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.onState && !b.isDestroyed)
                {
                    Call(b, "OnApplicationPause", paused, 1);
                }
            }
        }

        static void Guard(Action a)
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        static void RunBehaviours(string method)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.onState && b.started && !b.isDestroyed)
                {
                    Call(b, method, null, 0);
                }
            }
        }

        internal static void Register(GameObject go) => objects.Add(go);

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour b)
            {
                behaviours.Add(b);
            }
            else if (c is Rigidbody rb)
            {
                bodies.Add(rb);
            }
            else if (c is Collider col)
            {
                colliders.Add(col);
            }
        }

        internal static void SetActiveSilently(GameObject go, bool active) => go.activeFlag = active;

        // Brings every component of the subtree in line with its object's new activeInHierarchy, parents first.
        internal static void HierarchyChanged(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                c.Refresh();
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeFlag)
                {
                    HierarchyChanged(child.gameObject);
                }
            }
        }

        internal static bool Call(MonoBehaviour b, string name, object arg, int paramCount)
        {
            Invoke(b, name, arg, paramCount, out bool found);
            return found;
        }

        // paramCount -1: as SendMessage, a method taking the argument or none.
        internal static object Invoke(MonoBehaviour b, string name, object arg, int paramCount, out bool found)
        {
            Type type = b.GetType();
            MethodInfo m = paramCount >= 0 ? Find(type, name, paramCount)
                : Find(type, name, arg != null ? 1 : 0) ?? Find(type, name, arg != null ? 0 : 1);
            found = m != null;
            if (m == null)
            {
                return null;
            }
            object[] args = null;
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 1)
            {
                Type pt = ps[0].ParameterType;
                args = new[] { arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
            }
            try
            {
                return m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        // The most derived declaration in the class chain, whatever its access.
        static MethodInfo Find(Type type, string name, int paramCount)
        {
            if (methods.TryGetValue((type, name, paramCount), out MethodInfo cached))
            {
                return cached;
            }
            MethodInfo found = null;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == paramCount && !m.ContainsGenericParameters)
                    {
                        found = m;
                        break;
                    }
                }
            }
            methods[(type, name, paramCount)] = found;
            return found;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                return null;
            }
            if (!b.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = b, root = routine, methodName = methodName };
            c.stack.Push(routine);
            (b.coroutines ??= new List<Coroutine>()).Add(c);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour b, Predicate<Coroutine> which)
        {
            if (b.coroutines == null)
            {
                return;
            }
            foreach (Coroutine c in b.coroutines.ToArray())
            {
                if (which(c))
                {
                    Finish(c);
                }
            }
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            c.owner.coroutines?.Remove(c);
            coroutines.Remove(c);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done)
                {
                    continue;
                }
                if (c.owner.isDestroyed || !c.owner.gameObject.activeInHierarchy)
                {
                    Finish(c);
                    continue;
                }
                bool due = endOfFrame ? c.endOfFrame
                    : !c.endOfFrame && Time.frameCount > c.waitFrame && (c.waitingFor != null ? c.waitingFor.done : now >= c.waitUntil - 1e-6);
                if (due)
                {
                    Step(c);
                }
            }
        }

        // Runs the coroutine up to its next yield and notes what it waits for.
        static void Step(Coroutine c)
        {
            while (true)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(c);
                    return;
                }
                if (c.done)
                {
                    return;
                }
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0)
                    {
                        Finish(c);
                        foreach (Coroutine w in coroutines.ToArray())
                        {
                            if (w.waitingFor == c && !w.done && w.owner.gameObject.activeInHierarchy)
                            {
                                Step(w);
                            }
                        }
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                c.waitFrame = Time.frameCount;
                c.waitUntil = double.MinValue;
                c.endOfFrame = false;
                c.waitingFor = null;
                switch (y)
                {
                    case WaitForSeconds w:
                        c.waitUntil = now + w.seconds;
                        return;
                    case WaitForEndOfFrame _:
                        c.endOfFrame = true;
                        return;
                    case Coroutine other:
                        c.waitingFor = other.done ? null : other;
                        return;
                    case IEnumerator nested:
                        c.stack.Push(nested);
                        continue;
                    default:
                        return;
                }
            }
        }

        static void Triggers()
        {
            List<Collider> live = new List<Collider>();
            List<(Vector3 min, Vector3 max, Rigidbody rb)> shapes = new List<(Vector3, Vector3, Rigidbody)>();
            foreach (Collider c in colliders)
            {
                if (!c.isDestroyed && c.enabled && c.gameObject.activeInHierarchy && c.WorldBounds(out Vector3 min, out Vector3 max))
                {
                    live.Add(c);
                    shapes.Add((min, max, c.attachedRigidbody));
                }
            }
            HashSet<(Collider, Collider)> current = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    var sa = shapes[i];
                    var sb = shapes[j];
                    // As in Unity: a trigger pair needs a Rigidbody, and colliders of one Rigidbody don't meet.
                    if (!a.isTrigger && !b.isTrigger || sa.rb == null && sb.rb == null || sa.rb == sb.rb)
                    {
                        // Pairs where neither collider is a trigger are skipped, so
                        // OnCollisionEnter, OnCollisionStay and OnCollisionExit are never sent,
                        // unlike Unity.
                        continue;
                    }
                    // Overlap is tested on the colliders' axis-aligned world boxes, with strict
                    // comparisons so touching faces don't count; Unity tests the real collider
                    // shapes.
                    if (sa.min.x < sb.max.x && sb.min.x < sa.max.x && sa.min.y < sb.max.y && sb.min.y < sa.max.y
                        && sa.min.z < sb.max.z && sb.min.z < sa.max.z)
                    {
                        current.Add(a.id < b.id ? (a, b) : (b, a));
                    }
                }
            }
            HashSet<(Collider, Collider)> previous = overlaps;
            overlaps = current;
            // Only pairs new this frame get a message; Unity also sends OnTriggerStay while a pair
            // keeps overlapping and OnTriggerExit when it separates.
            foreach ((Collider a, Collider b) in current)
            {
                if (!previous.Contains((a, b)))
                {
                    TriggerMessage(a, b, "OnTriggerEnter");
                    TriggerMessage(b, a, "OnTriggerEnter");
                }
            }
        }

        // Sent to the collider's object and to its Rigidbody's object; disabled behaviours get it too, as in Unity.
        static void TriggerMessage(Collider self, Collider other, string message)
        {
            GameObject go = self.gameObject;
            Rigidbody rb = self.attachedRigidbody;
            foreach (GameObject target in rb != null && rb.gameObject != go ? new[] { go, rb.gameObject } : new[] { go })
            {
                foreach (Component c in target.components.ToArray())
                {
                    if (c is MonoBehaviour b && b.awoken && !b.isDestroyed && target.activeInHierarchy)
                    {
                        Call(b, message, other, 1);
                    }
                }
            }
        }

        internal static void QueueDestroy(Object o)
        {
            if (!destroyQueue.Contains(o))
            {
                destroyQueue.Add(o);
            }
        }

        static void DestroyNow(Object o)
        {
            if (o.isDestroyed)
            {
                return;
            }
            if (o is GameObject go)
            {
                Transform parent = go.transform.parentTransform;
                DestroyTree(go);
                parent?.children.Remove(go.transform);
            }
            else if (o is Component c)
            {
                // Destroying a Transform is silently ignored; Unity refuses it too but logs an
                // error.
                if (!(c is Transform))
                {
                    // RequireComponent is not checked; Unity refuses to remove a component that
                    // another component on the object requires.
                    DestroyComponent(c);
                    c.gameObject.components.Remove(c);
                }
            }
            else
            {
                o.isDestroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                DestroyComponent(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                DestroyTree(child.gameObject);
            }
            go.isDestroyed = true;
            objects.Remove(go);
        }

        static void DestroyComponent(Component c)
        {
            if (c.isDestroyed)
            {
                return;
            }
            if (c is MonoBehaviour b)
            {
                StopCoroutines(b, x => true);
                if (b.onState)
                {
                    b.onState = false;
                    Call(b, "OnDisable", null, 0);
                }
                if (b.awoken)
                {
                    Call(b, "OnDestroy", null, 0);
                }
                behaviours.Remove(b);
            }
            bodies.Remove(c as Rigidbody);
            colliders.Remove(c as Collider);
            c.isDestroyed = true;
        }
    }
}
