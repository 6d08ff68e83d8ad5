// Stand-in for Unity's coroutine machinery: Coroutine, YieldInstruction, WaitForSeconds, WaitForEndOfFrame, ResourceRequest (engine not available here).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float m_Seconds; public WaitForSeconds(float seconds) { m_Seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    // Loads at once: a coroutine waiting on it goes on next frame.
    public class ResourceRequest : YieldInstruction { public Object asset { get; internal set; } }

    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly List<Coroutine> s_all = new List<Coroutine>();
        internal readonly MonoBehaviour m_owner;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal bool m_done;
        object m_wait;
        float m_resumeAt;
        int m_frame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { m_owner = owner; m_stack.Push(routine); }

        bool Dead => m_done || m_owner.m_destroyed || !m_owner.gameObject.activeInHierarchy;

        // Runs the routine up to its next yield and records what it waits for.
        internal void Advance()
        {
            m_frame = Time.frameCount;
            m_wait = null;
            while (!Dead)
            {
                IEnumerator top = m_stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (System.Exception ex) { Debug.LogException(ex); m_done = true; return; }
                if (!more)
                {
                    m_stack.Pop();
                    if (m_stack.Count == 0) { m_done = true; return; }
                    continue;
                }
                object cur = top.Current;
                if (cur is IEnumerator nested) { m_stack.Push(nested); continue; }
                m_wait = cur;
                if (cur is WaitForSeconds w) m_resumeAt = Time.time + w.m_Seconds;
                return;
            }
        }

        bool Ready(bool endOfFrame)
        {
            if (m_wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            switch (m_wait)
            {
                case WaitForSeconds _: return Time.time >= m_resumeAt;
                case WWW www: return www.isDone;
                default: return m_frame != Time.frameCount;
            }
        }

        // Resumes every coroutine whose wait is over (after Update, or at the end of the frame).
        internal static void ResumeAll(bool endOfFrame)
        {
            foreach (Coroutine c in s_all.ToArray())
                if (!c.Dead && c.Ready(endOfFrame)) c.Advance();
            s_all.RemoveAll(c => c.Dead);
        }
    }
}
