// Stand-in for UnityEngine.MonoBehaviour: the base of game scripts; receives messages from the player loop (Engine) and runs coroutines and Invoke timers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public partial class MonoBehaviour : Behaviour
    {
        internal bool m_awoken, m_onEnabled, m_started, m_startQueued, m_deferred;
        internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();

        public static void print(object message) { Debug.Log(message); }

        // ---- coroutines ----
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            return Coroutines.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Messages.Find(GetType(), methodName, value == null ? 0 : 1) ?? Messages.Find(GetType(), methodName, value == null ? 1 : 0);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine;
            try
            {
                routine = (IEnumerator)m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
            }
            catch (Exception e) { Debug.LogException(e, this); return null; }
            return Coroutines.Start(this, routine, methodName);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in m_coroutines.ToArray()) if (c.m_routine == routine) c.Stop();
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.m_owner == this) routine.Stop(); }
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in m_coroutines.ToArray()) if (c.m_methodName == methodName) c.Stop();
        }
        public void StopAllCoroutines()
        {
            foreach (Coroutine c in m_coroutines.ToArray()) c.Stop();
        }

        // ---- Invoke timers (scaled time; skipped while inactive, dropped when destroyed) ----
        public void Invoke(string methodName, float time) { Coroutines.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Coroutines.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Coroutines.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { Coroutines.CancelInvoke(this, methodName); }
        public bool IsInvoking() { return Coroutines.IsInvoking(this, null); }
        public bool IsInvoking(string methodName) { return Coroutines.IsInvoking(this, methodName); }
    }
}
