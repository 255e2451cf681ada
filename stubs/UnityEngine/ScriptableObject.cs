// Stand-in for UnityEngine.ScriptableObject: a data asset created by CreateInstance (Awake and OnEnable sent).
using System;
using System.Reflection;

namespace UnityEngine
{
    public partial class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type)
        {
            if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("ScriptableObject.CreateInstance: cannot create " + (type == null ? "null" : type.FullName));
                return null;
            }
            var so = (ScriptableObject)Serialization.New(type);
            so.m_name = "";
            Send(so, "Awake");
            Send(so, "OnEnable");
            return so;
        }

        public static ScriptableObject CreateInstance(string className)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                foreach (Type t in SafeTypes(a))
                    if ((t.Name == className || t.FullName == className) && typeof(ScriptableObject).IsAssignableFrom(t))
                        return CreateInstance(t);
            // An unknown class name gives null with no log here; Unity also logs a warning.
            return null;
        }

        static Type[] SafeTypes(Assembly a)
        {
            try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return Array.FindAll(e.Types, t => t != null); }
        }

        static void Send(ScriptableObject so, string message)
        {
            for (Type t = so.GetType(); t != typeof(ScriptableObject); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(message, Serialization.Declared, null, Type.EmptyTypes, null);
                if (m == null) continue;
                try { m.Invoke(so, BindingFlags.DoNotWrapExceptions, null, null, null); }
                catch (Exception e) { Debug.LogException(e); }
                return;
            }
        }
    }
}
