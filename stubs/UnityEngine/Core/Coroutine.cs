// Stand-in for Unity's yield instructions (YieldInstruction, Coroutine, WaitForSeconds, WaitForEndOfFrame, WaitForFixedUpdate, CustomYieldInstruction).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    // A running coroutine; the scheduler is UnityEngine.StandIn.Coroutines.
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_MethodName;
        internal StandIn.Wait m_Wait;
        internal float m_Until;
        internal object m_WaitOn;
        internal Coroutine m_Nested;
        internal bool m_Done;
        internal int m_LastStepFrame = -1;
        internal readonly List<Coroutine> m_Waiters = new List<Coroutine>();

        internal Coroutine() { }
    }

    // Resumes after the given time in scaled game time.
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds) => m_Seconds = seconds;
    }

    // Resumes at the end of the frame, after LateUpdate and OnGUI.
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    // Resumes after the next FixedUpdate.
    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    // Waits, checked once a frame, while keepWaiting is true (the scheduler runs it as a nested enumerator, as Unity does).
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext() => keepWaiting;

        public virtual void Reset() { }
    }
}
