// Stand-in for Unity's UnityEngine.Events.UnityEvent<T0>: a one-argument event whose Invoke calls its listeners in order.
namespace UnityEngine.Events
{
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddCall(call);

        public void RemoveListener(UnityAction<T0> call) => RemoveCall(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in GetCalls())
                call(arg0);
        }
    }
}
