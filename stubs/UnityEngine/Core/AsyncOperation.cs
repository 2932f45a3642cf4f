// Stand-in for Unity's UnityEngine.AsyncOperation: a background operation (a level load) that a coroutine can wait for.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_IsDone;

        public bool isDone => m_IsDone;
        public float progress => m_IsDone ? 1f : 0f;
    }
}
