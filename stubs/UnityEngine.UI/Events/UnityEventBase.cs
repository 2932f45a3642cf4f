// Stand-in for Unity's UnityEngine.Events.UnityEventBase: the listener list shared by UnityEvent and UnityEvent<T0>.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public abstract class UnityEventBase
    {
        readonly List<Delegate> m_Calls = new List<Delegate>();

        protected void AddCall(Delegate call) => m_Calls.Add(call);

        // Like Unity, removes every registration of the same method on the same target.
        protected void RemoveCall(Delegate call) => m_Calls.RemoveAll(c => c.Equals(call));

        public void RemoveAllListeners() => m_Calls.Clear();

        // A snapshot, so listeners added or removed during an Invoke take effect from the next Invoke.
        protected Delegate[] GetCalls() => m_Calls.ToArray();
    }
}
