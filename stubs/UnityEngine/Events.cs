// Stand-in for the Unity engine's events (UnityEngine.Events): UnityAction delegates and UnityEvent
// with runtime listeners only.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        // As in Unity, every entry with the same target and method goes.
        public void RemoveListener(UnityAction call)
        {
            listeners.RemoveAll(l => l.Equals(call));
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        // Listeners added or removed during the call take effect from the next Invoke.
        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            listeners.RemoveAll(l => l.Equals(call));
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray())
            {
                call(arg0);
            }
        }
    }
}
