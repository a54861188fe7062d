// Stand-in for the Unity engine (UnityEngine): Component, Behaviour, MonoBehaviour (life cycle driven by EngineHost,
// coroutines) and the yield instructions a coroutine can wait on.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject => owner;
        public Transform transform => owner?.transform;

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        internal override string GetName() => owner != null ? owner.name : base.GetName();

        internal override void SetName(string value)
        {
            if (owner != null)
            {
                owner.name = value;
            }
            else
            {
                base.SetName(value);
            }
        }

        internal virtual void Refresh()
        {
        }

        public bool CompareTag(string tag) => owner.tag == tag;
        public T GetComponent<T>() => owner.GetComponent<T>();
        public Component GetComponent(string type) => owner.GetComponent(type);
        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => owner.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => owner.GetComponentsInChildren<T>(false);
        public void SendMessage(string methodName, SendMessageOptions options) => owner.SendMessage(methodName, options);
    }

    public class Behaviour : Component
    {
        // Stored inverted so that a component made without its constructor starts enabled.
        [SerializeField]
        private bool m_Disabled;

        public bool enabled
        {
            get { return !m_Disabled; }
            set
            {
                if (m_Disabled == value)
                {
                    m_Disabled = !value;
                    Refresh();
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool onState;
        internal List<Coroutine> coroutines;

        internal override void Refresh()
        {
            if (isDestroyed || owner == null)
            {
                return;
            }
            if (!owner.activeInHierarchy)
            {
                StopAllCoroutines();
            }
            else if (!awoken)
            {
                awoken = true;
                EngineHost.Call(this, "Awake", null, 0);
            }
            bool on = !isDestroyed && enabled && owner.activeInHierarchy;
            if (on != onState)
            {
                onState = on;
                EngineHost.Call(this, on ? "OnEnable" : "OnDisable", null, 0);
            }
        }

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine, null);

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public Coroutine StartCoroutine(string methodName, object value)
        {
            IEnumerator routine = EngineHost.Invoke(this, methodName, value, -1, out bool found) as IEnumerator;
            if (!found || routine == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return EngineHost.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(string methodName) => EngineHost.StopCoroutines(this, c => c.methodName == methodName);

        public void StopCoroutine(IEnumerator routine) => EngineHost.StopCoroutines(this, c => c.root == routine);

        public void StopAllCoroutines() => EngineHost.StopCoroutines(this, c => true);
    }

    /// <summary>
    /// Coroutine, WaitForSeconds and WaitForEndOfFrame derive from YieldInstruction in Unity but
    /// are plain classes here, matched by type in EngineHost.Step.
    /// </summary>
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int waitFrame;
        internal double waitUntil;
        internal bool endOfFrame;
        internal Coroutine waitingFor;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame
    {
    }

    // Runs as a nested routine: the coroutine goes on once keepWaiting is false.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset()
        {
        }
    }
}
