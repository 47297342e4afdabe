// Stand-in for the engine's coroutines and yield instructions (UnityEngine): nested enumerators, waits, custom waits.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return !m_Predicate(); } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Waiting;
        internal float m_ResumeAt;
        internal int m_Frame;
        internal bool m_Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Stack.Push(routine);
        }
    }

    /// <summary>Runs the coroutines of every behaviour: once when started, then each frame while their wait is over.</summary>
    internal static class Scheduler
    {
        private static readonly List<Coroutine> s_Running = new List<Coroutine>();

        internal static void Start(Coroutine co)
        {
            s_Running.Add(co);
            Step(co);
        }

        internal static void Stop(Coroutine co)
        {
            co.m_Done = true;
            s_Running.Remove(co);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_Running.Where(c => c.m_Owner == (object)owner).ToList()) Stop(co);
        }

        internal static void Clear() { s_Running.Clear(); }

        /// <summary>Resumes the coroutines whose wait is over; endOfFrame selects those waiting for WaitForEndOfFrame.</summary>
        internal static void Resume(bool endOfFrame)
        {
            foreach (Coroutine co in s_Running.ToList())
            {
                if (co.m_Done || (co.m_Waiting is WaitForEndOfFrame) != endOfFrame) continue;
                if (Ready(co)) Step(co);
            }
        }

        private static bool Ready(Coroutine co)
        {
            switch (co.m_Waiting)
            {
                case WaitForSeconds _:
                    return Time.time >= co.m_ResumeAt;
                case Coroutine other:
                    return other.m_Done;
                case IEnumerator custom:
                    return !custom.MoveNext();
                default:
                    return Time.frameCount > co.m_Frame;
            }
        }

        private static void Step(Coroutine co)
        {
            while (co.m_Stack.Count > 0)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop(co);
                    return;
                }
                if (co.m_Done) return;
                if (!moved)
                {
                    co.m_Stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction))
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                co.m_Waiting = y;
                co.m_Frame = Time.frameCount;
                if (y is WaitForSeconds w) co.m_ResumeAt = Time.time + w.m_Seconds;
                return;
            }
            Stop(co);
        }
    }
}
