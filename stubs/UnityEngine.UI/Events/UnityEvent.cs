// Stand-in for Unity's UnityEngine.Events.UnityEvent: a parameterless event whose Invoke calls its listeners in order.
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddCall(call);

        public void RemoveListener(UnityAction call) => RemoveCall(call);

        public void Invoke()
        {
            foreach (UnityAction call in GetCalls())
                call();
        }
    }
}
