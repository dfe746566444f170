// Stand-in for UnityEngine.Events.UnityAction and UnityEvent: a list of callbacks run by Invoke
// (the run-time listeners only; nothing is serialized).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void RemoveListener(UnityAction call) { listeners.Remove(call); }

        /// <summary>Calls every listener in the order added (those present when Invoke began).</summary>
        public void Invoke()
        {
            foreach (var call in listeners.ToArray()) call();
        }
    }
}
