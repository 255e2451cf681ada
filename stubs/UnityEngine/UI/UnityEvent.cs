// Stand-in for UnityEngine.Events (UnityAction, UnityEvent, UnityEvent<T0>): runtime listeners called in the order added; a listener's exception is logged and the others still run.
using System;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal static void Call(Delegate calls, params object[] args)
        {
            if (calls == null) return;
            foreach (Delegate d in calls.GetInvocationList())
            {
                try { d.DynamicInvoke(args); }
                catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            }
        }
        public abstract void RemoveAllListeners();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        /// <summary>
        /// Holds only listeners added at run time, with no persistent listeners set in the
        /// Inspector as Unity keeps.
        /// </summary>
        UnityAction m_calls;
        public void AddListener(UnityAction call) { m_calls += call; }
        public void RemoveListener(UnityAction call) { m_calls -= call; }
        public override void RemoveAllListeners() { m_calls = null; }
        public void Invoke() { Call(m_calls); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        UnityAction<T0> m_calls;
        public void AddListener(UnityAction<T0> call) { m_calls += call; }
        public void RemoveListener(UnityAction<T0> call) { m_calls -= call; }
        public override void RemoveAllListeners() { m_calls = null; }
        public void Invoke(T0 arg0) { Call(m_calls, arg0); }
    }
}
