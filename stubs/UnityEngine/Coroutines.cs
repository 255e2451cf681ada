// Stand-in for Unity's coroutines and yield instructions (Coroutine, WaitForSeconds, WaitForEndOfFrame, WaitForSecondsRealtime, CustomYieldInstruction, AsyncOperation) plus the scheduler the player loop runs, and MonoBehaviour.Invoke timers.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        internal string m_methodName;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal bool m_done, m_running;
        internal List<Coroutine> m_waiters;
        // what it waits for
        internal int m_minFrame;
        internal double m_untilTime;
        internal bool m_endOfFrame;
        internal Coroutine m_waitCoroutine;
        internal AsyncOperation m_waitOperation;
        internal CustomYieldInstruction m_waitCustom;

        internal Coroutine() { }
        internal void Stop() { Coroutines.Finish(this, false); }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        double m_until = -1;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (m_until < 0) m_until = Time.s_realtime + waitTime;
                if (Time.s_realtime + 1e-5 < m_until) return true;
                m_until = -1;
                return false;
            }
        }
    }

    public partial class AsyncOperation : YieldInstruction
    {
        Action<AsyncOperation> m_completed;
        public bool isDone { get; internal set; }
        /// <summary>
        /// Settable here, unlike Unity, where progress is read-only.
        /// </summary>
        public float progress { get; set; }
        public int priority { get; set; }
        /// <summary>
        /// Complete ignores this flag; in Unity a scene load with it false holds at progress 0.9,
        /// with isDone false, until it is set true.
        /// </summary>
        public bool allowSceneActivation { get; set; } = true;

        /// <summary>Called when done; a handler added after completion runs at once.</summary>
        public event Action<AsyncOperation> completed
        {
            add { if (isDone) value(this); else m_completed += value; }
            remove { m_completed -= value; }
        }

        /// <summary>Stub-only: marks the operation done and raises completed (for stand-ins that create operations).</summary>
        public void Complete()
        {
            if (isDone) return;
            isDone = true;
            progress = 1f;
            Action<AsyncOperation> handlers = m_completed;
            m_completed = null;
            if (handlers == null) return;
            try { handlers(this); } catch (Exception e) { Debug.LogException(e); }
        }
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> s_running = new List<Coroutine>();
        static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();

        class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public double next;
            public float repeat;
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            GameObject go = owner.gameObject;
            if (!Object.IsAlive(owner) || go == null || !go.IsLive || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_owner = owner, m_routine = routine, m_methodName = methodName };
            co.m_stack.Push(routine);
            owner.m_coroutines.Add(co);
            s_running.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            if (co.m_done || co.m_running) return;
            co.m_running = true;
            co.m_minFrame = 0;
            co.m_untilTime = double.MinValue;
            co.m_endOfFrame = false;
            co.m_waitCoroutine = null;
            co.m_waitOperation = null;
            co.m_waitCustom = null;
            try
            {
                while (true)
                {
                    if (co.m_stack.Count == 0) { Finish(co, true); return; }
                    IEnumerator top = co.m_stack.Peek();
                    bool moved;
                    object y;
                    try
                    {
                        moved = top.MoveNext();
                        y = moved ? top.Current : null;
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e, co.m_owner);
                        Finish(co, false);
                        return;
                    }
                    if (co.m_done) return;
                    if (!moved) { co.m_stack.Pop(); continue; }

                    if (y is WaitForSeconds ws)
                    {
                        co.m_minFrame = Time.frameCount + 1;
                        co.m_untilTime = Time.s_time + ws.m_Seconds;
                        return;
                    }
                    if (y is WaitForEndOfFrame)
                    {
                        co.m_endOfFrame = true;
                        co.m_minFrame = Engine.s_inFrame && !Engine.s_inEndOfFrame ? Time.frameCount : Time.frameCount + 1;
                        return;
                    }
                    if (y is Coroutine waited)
                    {
                        if (waited.m_done) continue;
                        co.m_waitCoroutine = waited;
                        (waited.m_waiters ?? (waited.m_waiters = new List<Coroutine>())).Add(co);
                        return;
                    }
                    if (y is AsyncOperation op)
                    {
                        if (op.isDone) continue;
                        co.m_waitOperation = op;
                        return;
                    }
                    if (y is CustomYieldInstruction custom)
                    {
                        bool wait;
                        try { wait = custom.keepWaiting; }
                        catch (Exception e) { Debug.LogException(e, co.m_owner); Finish(co, false); return; }
                        if (!wait) continue;
                        co.m_waitCustom = custom;
                        return;
                    }
                    if (y is IEnumerator nested) { co.m_stack.Push(nested); continue; }
                    // WaitForFixedUpdate takes this path and resumes on the next frame after
                    // Update; Unity resumes it after the next FixedUpdate step instead.
                    co.m_minFrame = Time.frameCount + 1;   // null, WaitForFixedUpdate, anything else: next frame
                    return;
                }
            }
            finally { co.m_running = false; }
        }

        internal static void Finish(Coroutine co, bool completed)
        {
            if (co.m_done) return;
            co.m_done = true;
            co.m_stack.Clear();
            co.m_owner.m_coroutines.Remove(co);
            List<Coroutine> waiters = co.m_waiters;
            co.m_waiters = null;
            if (!completed || waiters == null) return;
            foreach (Coroutine w in waiters)   // a parent waiting on this one resumes at once
                if (!w.m_done && w.m_waitCoroutine == co && CanRun(w)) Step(w);
        }

        static bool CanRun(Coroutine co)
        {
            MonoBehaviour o = co.m_owner;
            return Object.IsAlive(o) && o.gameObject != null && o.gameObject.activeInHierarchy;
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            if (co.m_endOfFrame) return endOfFrame && Time.frameCount >= co.m_minFrame;
            if (endOfFrame || Time.frameCount < co.m_minFrame) return false;
            if (Time.s_time + 1e-5 < co.m_untilTime) return false;
            if (co.m_waitCoroutine != null) return co.m_waitCoroutine.m_done;
            if (co.m_waitOperation != null) return co.m_waitOperation.isDone;
            if (co.m_waitCustom != null)
            {
                try { return !co.m_waitCustom.keepWaiting; }
                catch (Exception e) { Debug.LogException(e, co.m_owner); Finish(co, false); return false; }
            }
            return true;
        }

        /// <summary>Resumes the coroutines due in this phase (after Update, or at the end of the frame).</summary>
        internal static void RunPhase(bool endOfFrame)
        {
            foreach (Coroutine co in s_running.ToArray())
            {
                if (co.m_done || co.m_running) continue;
                if (!CanRun(co)) { Finish(co, false); continue; }
                if (Ready(co, endOfFrame)) Step(co);
            }
            s_running.RemoveAll(c => c.m_done);
            if (!endOfFrame) RunInvokes();
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            s_invokes.Add(new InvokeEntry { owner = owner, method = method, next = Time.s_time + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            s_invokes.RemoveAll(e => e.owner == (object)owner && (method == null || e.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return s_invokes.Exists(e => e.owner == (object)owner && (method == null || e.method == method));
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_invokes.ToArray())
            {
                if (!Object.IsAlive(e.owner)) { s_invokes.Remove(e); continue; }
                if (!e.owner.gameObject.activeInHierarchy || Time.s_time + 1e-5 < e.next) continue;
                if (e.repeat > 0f) e.next += e.repeat;
                else if (e.repeat == 0f) e.next = Time.s_time;
                else s_invokes.Remove(e);
                if (!Messages.Send(e.owner, e.method))
                    Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
            }
        }

        internal static void Reset()
        {
            foreach (Coroutine co in s_running.ToArray()) Finish(co, false);
            s_running.Clear();
            s_invokes.Clear();
        }
    }
}
