// Stand-in for Unity's UnityEngine.Events (UnityAction, UnityEvent) (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        protected readonly List<Delegate> m_calls = new List<Delegate>();
        protected void Add(Delegate call) { if (call != null) m_calls.Add(call); }
        // Listeners added or removed during Invoke take effect on the next Invoke, as in Unity.
        protected Delegate[] Calls => m_calls.ToArray();
        public void RemoveAllListeners() { m_calls.Clear(); }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void Invoke() { foreach (UnityAction c in Calls) c(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in Calls) c(arg0); }
    }
}
