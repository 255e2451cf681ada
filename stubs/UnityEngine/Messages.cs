// Stand-in for Unity's script messaging: finds message methods (Awake, Update, OnEnable, SendMessage targets, ...) by reflection whatever their access, searching base classes too, and calls them, logging any exception as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> s_cache = new Dictionary<(Type, string, int), MethodInfo>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>The most derived instance method with that name and parameter count, declared below MonoBehaviour.</summary>
        internal static MethodInfo Find(Type type, string name, int paramCount)
        {
            var key = (type, name, paramCount);
            MethodInfo found;
            if (s_cache.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
                 && t != typeof(Component) && t != typeof(Object) && t != typeof(object) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == paramCount) { found = m; break; }
            }
            s_cache[key] = found;
            return found;
        }

        /// <summary>Sends a parameterless engine message; false if the script has no such method.</summary>
        internal static bool Send(MonoBehaviour mb, string name)
        {
            return Call(mb, Find(mb.GetType(), name, 0), null);
        }

        /// <summary>Sends a message with an optional argument: a one-parameter method that accepts it, else a parameterless one.</summary>
        internal static bool Send(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m1 = Find(mb.GetType(), name, 1);
            if (m1 != null)
            {
                Type p = m1.GetParameters()[0].ParameterType;
                if (arg == null || p.IsInstanceOfType(arg))
                    return Call(mb, m1, new[] { arg == null && p.IsValueType ? Activator.CreateInstance(p) : arg });
            }
            MethodInfo m0 = Find(mb.GetType(), name, 0);
            if (m0 != null) return Call(mb, m0, null);
            if (m1 != null) Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name + ": wrong parameter type");
            return false;
        }

        /// <summary>SendMessage on one object: every script on it, enabled or not.</summary>
        internal static bool SendToObject(GameObject go, string name, object arg)
        {
            bool received = false;
            foreach (Component c in go.m_components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_destroyed) received |= Send(mb, name, arg);
            return received;
        }

        static bool Call(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            if (m == null) return false;
            try
            {
                object result = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
                if (result is IEnumerator routine && !mb.m_destroyed) Coroutines.Start(mb, routine, m.Name);
            }
            catch (Exception e)
            {
                Debug.LogException(e, mb);
            }
            return true;
        }
    }
}
