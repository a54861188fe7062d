// Stand-in for the Unity engine's events (UnityEngine.Events): UnityAction delegates and UnityEvent
// with runtime listeners only.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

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
}
