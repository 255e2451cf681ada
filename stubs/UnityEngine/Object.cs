// Stand-in for UnityEngine.Object: the base of every engine object, with Unity's null semantics (a destroyed object equals null and is false as a bool), Instantiate, Destroy and the Find*OfType lookups.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Object
    {
        static int s_nextId;
        internal int m_id;                 // assigned lazily, reset for clones
        internal bool m_destroyed;
        internal string m_name;

        public string name { get { return GetName(); } set { SetName(value); } }
        internal virtual string GetName() { return m_name ?? ""; }
        internal virtual void SetName(string value) { m_name = value; }

        public int GetInstanceID()
        {
            // IDs here count up from 1 in call order, so every ID is positive. Unity gives
            // negative IDs to objects created at runtime, so code that checks the sign or exact
            // value will see different numbers.
            if (m_id == 0) m_id = ++s_nextId;
            return m_id;
        }

        internal static bool IsAlive(Object o) { return !ReferenceEquals(o, null) && !o.m_destroyed; }

        static bool Compare(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null), bNull = ReferenceEquals(b, null);
            if (aNull && bNull) return true;
            if (bNull) return a.m_destroyed;
            if (aNull) return b.m_destroyed;
            return ReferenceEquals(a, b);
        }

        public static bool operator ==(Object x, Object y) { return Compare(x, y); }
        public static bool operator !=(Object x, Object y) { return !Compare(x, y); }
        public static implicit operator bool(Object exists) { return IsAlive(exists); }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return Compare(this, (Object)other);
        }

        public override int GetHashCode() { return GetInstanceID(); }

        public override string ToString()
        {
            return m_destroyed ? "null" : name + " (" + GetType().FullName + ")";
        }

        // ---- Instantiate ----
        public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, false, null, null); }
        public static Object Instantiate(Object original, Transform parent) { return Cloner.Instantiate(original, parent, false, null, null); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Cloner.Instantiate(original, parent, instantiateInWorldSpace, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Instantiate(original, null, false, position, rotation); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Cloner.Instantiate(original, parent, false, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Instantiate(original, null, false, null, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Instantiate(original, parent, false, null, null); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Cloner.Instantiate(original, parent, worldPositionStays, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Cloner.Instantiate(original, null, false, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Cloner.Instantiate(original, parent, false, position, rotation); }

        // ---- Destroy ----
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { Engine.ScheduleDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
        /// <summary>
        /// The flag is ignored, so this destroys just as the one-argument form does. Unity refuses
        /// to destroy an asset unless the flag is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { Engine.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (ReferenceEquals(go, null) && target is Component c) go = c.gameObject;
            if (!IsAlive(go)) return;
            // An object anywhere in a hierarchy moves its whole root here. Unity applies
            // DontDestroyOnLoad only to root objects, and for a child it just logs a warning.
            go.transform.root.gameObject.m_scene = SceneManagement.SceneManager.s_ddolScene;
        }

        // ---- Find*OfType: active scene objects only ----
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in Engine.FindOfType(type, false)) return o;
            return null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType<T>(false); }
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            var list = new List<T>();
            foreach (Object o in Engine.FindOfType(typeof(T), includeInactive)) list.Add((T)o);
            return list.ToArray();
        }
        public static Object[] FindObjectsOfType(Type type)
        {
            return new List<Object>(Engine.FindOfType(type, false)).ToArray();
        }
    }
}
