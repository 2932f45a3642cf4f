// Part of the UnityEngine stand-in's runtime: the coroutine scheduler and Invoke/InvokeRepeating, run by the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.StandIn
{
    internal enum Wait
    {
        NextFrame,
        Seconds,
        EndOfFrame,
        FixedUpdate,
        Async,
        Coroutine
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> s_All = new List<Coroutine>();
        static readonly Dictionary<MonoBehaviour, List<Coroutine>> s_ByOwner = new Dictionary<MonoBehaviour, List<Coroutine>>(ReferenceEqualityComparer.Instance);

        // Runs the routine to its first yield at once, as Unity does.
        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                Debug.LogError("Coroutine couldn't be started: the routine is null.");
                return null;
            }
            if (!owner.m_GameObject.activeInHierarchy || owner.m_GameObject.m_IsAsset)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
            s_All.Add(c);
            if (!s_ByOwner.TryGetValue(owner, out List<Coroutine> list)) s_ByOwner[owner] = list = new List<Coroutine>();
            list.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            if (c.m_Done) return;
            c.m_LastStepFrame = Time.frameCount;
            bool more;
            try
            {
                more = c.m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                Finish(c);
                return;
            }
            if (c.m_Done) return;
            if (!more)
            {
                Finish(c);
                return;
            }
            c.m_WaitOn = null;
            c.m_Nested = null;
            switch (c.m_Routine.Current)
            {
                case WaitForSeconds w:
                    c.m_Wait = Wait.Seconds;
                    c.m_Until = Time.time + w.m_Seconds;
                    break;
                case WaitForEndOfFrame _:
                    c.m_Wait = Wait.EndOfFrame;
                    break;
                case WaitForFixedUpdate _:
                    c.m_Wait = Wait.FixedUpdate;
                    break;
                case AsyncOperation op:
                    c.m_Wait = Wait.Async;
                    c.m_WaitOn = op;
                    break;
                case Coroutine other:
                    WaitFor(c, other);
                    break;
                case IEnumerator nested:
                    // A yielded enumerator (a CustomYieldInstruction or WWW too) runs as a nested coroutine of the same owner.
                    Coroutine child = Start(c.m_Owner, nested, null);
                    c.m_Nested = child;
                    WaitFor(c, child);
                    break;
                default:
                    c.m_Wait = Wait.NextFrame;
                    break;
            }
        }

        static void WaitFor(Coroutine c, Coroutine other)
        {
            if (other == null || other.m_Done)
            {
                c.m_Wait = Wait.NextFrame;
                return;
            }
            c.m_Wait = Wait.Coroutine;
            c.m_WaitOn = other;
            other.m_Waiters.Add(c);
        }

        // A coroutine that waited for this one goes on at once.
        static void Finish(Coroutine c)
        {
            Remove(c);
            foreach (Coroutine w in c.m_Waiters.ToArray())
                if (!w.m_Done && w.m_WaitOn == c) Step(w);
            c.m_Waiters.Clear();
        }

        static void Remove(Coroutine c)
        {
            c.m_Done = true;
            if (s_ByOwner.TryGetValue(c.m_Owner, out List<Coroutine> list))
            {
                list.Remove(c);
                if (list.Count == 0) s_ByOwner.Remove(c.m_Owner);
            }
        }

        // A stopped coroutine's nested coroutine stops too; one that waited for it goes on next frame.
        static void Kill(Coroutine c)
        {
            if (c.m_Done) return;
            Remove(c);
            if (c.m_Nested != null) Kill(c.m_Nested);
            foreach (Coroutine w in c.m_Waiters)
                if (!w.m_Done && w.m_WaitOn == c) w.m_Wait = Wait.NextFrame;
            c.m_Waiters.Clear();
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            if (!s_ByOwner.TryGetValue(owner, out List<Coroutine> list)) return;
            foreach (Coroutine c in list.ToArray())
                if (match(c)) Kill(c);
        }

        internal static void StopAll(MonoBehaviour owner) => Stop(owner, c => true);

        // After Update: yield null, WaitForSeconds and AsyncOperation (once per frame each).
        internal static void RunUpdatePhase()
        {
            s_All.RemoveAll(c => c.m_Done);
            foreach (Coroutine c in s_All.ToArray())
            {
                if (c.m_Done || c.m_LastStepFrame == Time.frameCount) continue;
                bool ready = c.m_Wait switch
                {
                    Wait.NextFrame => true,
                    Wait.Seconds => Time.time >= c.m_Until,
                    Wait.Async => ((AsyncOperation)c.m_WaitOn).isDone,
                    _ => false
                };
                if (ready) Step(c);
            }
        }

        internal static void RunPhase(Wait wait)
        {
            foreach (Coroutine c in s_All.ToArray())
                if (!c.m_Done && c.m_Wait == wait) Step(c);
        }

        internal static void Reset()
        {
            foreach (Coroutine c in s_All) c.m_Done = true;
            s_All.Clear();
            s_ByOwner.Clear();
        }
    }

    internal static class Invokes
    {
        sealed class Entry
        {
            public MonoBehaviour Owner;
            public string Name;
            public float Time;
            public float Rate;
            public bool Cancelled;
        }

        static readonly List<Entry> s_Entries = new List<Entry>();

        internal static void Add(MonoBehaviour owner, string name, float time, float rate) =>
            s_Entries.Add(new Entry { Owner = owner, Name = name, Time = UnityEngine.Time.time + time, Rate = rate });

        internal static void Cancel(MonoBehaviour owner, string name)
        {
            foreach (Entry e in s_Entries)
                if (ReferenceEquals(e.Owner, owner) && (name == null || e.Name == name)) e.Cancelled = true;
            s_Entries.RemoveAll(e => e.Cancelled);
        }

        internal static bool Has(MonoBehaviour owner, string name) =>
            s_Entries.Exists(e => !e.Cancelled && ReferenceEquals(e.Owner, owner) && (name == null || e.Name == name));

        // Due invokes, after Update; they run while the behaviour exists, even disabled.
        internal static void Run()
        {
            foreach (Entry e in s_Entries.ToArray())
            {
                if (e.Cancelled) continue;
                if (!e.Owner)
                {
                    e.Cancelled = true;
                    continue;
                }
                if (UnityEngine.Time.time < e.Time) continue;
                if (e.Rate > 0f) e.Time += e.Rate;
                else e.Cancelled = true;
                Messages.InvokeByName(e.Owner, e.Name, null, out bool found);
                if (!found) Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Name + " couldn't be called.");
            }
            s_Entries.RemoveAll(e => e.Cancelled);
        }

        internal static void Reset() => s_Entries.Clear();
    }
}
