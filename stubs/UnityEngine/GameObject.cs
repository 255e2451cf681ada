// Stand-in for UnityEngine.GameObject: a named, tagged object in a hierarchy that carries a Transform and components; activation, component lookup, SendMessage and the static Find* helpers.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        internal bool m_asset;            // a prefab asset: in no scene, gets no messages, not found by Find*
        internal bool m_dying;
        internal int m_blankDepth;        // how many blank levels above this object (scene-data blanks)
        internal SceneData m_scene;       // meaningful on roots; children use their root's
        string m_tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            m_name = name;
            Engine.RegisterObject(this);
            m_transform = new Transform();
            Engine.AttachComponent(this, m_transform);
        }
        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any int is stored here, while Unity accepts only layers 0 to 31 and reports an error for
        /// any other value.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Here any string is stored and null becomes "Untagged", while Unity throws when the tag
        /// is not defined in the project's tag list.
        /// </summary>
        public string tag { get { return m_tag; } set { m_tag = value ?? "Untagged"; } }
        public bool CompareTag(string tag) { return m_tag == tag; }
        public bool activeSelf { get { return m_activeSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                if (m_destroyed || !m_activeSelf) return false;
                Transform p = m_transform.m_parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }
        public Scene scene { get { return new Scene(m_asset ? null : transform.root.gameObject.m_scene); } }
        internal bool IsLive { get { return !m_asset && !m_destroyed; } }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value || m_destroyed) return;
            m_activeSelf = value;
            Engine.RefreshHierarchy(this);
        }

        // ---- components ----
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType) { return Engine.AddComponent(this, componentType); }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components) if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (Component c in m_components)
                if (!c.m_destroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
            return null;
        }
        public T[] GetComponents<T>() { return Cast<T>(GetComponents(typeof(T))); }
        public Component[] GetComponents(Type type)
        {
            var list = new List<Component>();
            foreach (Component c in m_components) if (!c.m_destroyed && type.IsInstanceOfType(c)) list.Add(c);
            return list.ToArray();
        }
        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponents<T>());
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            var list = new List<Component>();
            Collect(this, type, includeInactive, list, true);
            return list.Count > 0 ? list[0] : null;
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive)); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponentsInChildren<T>(includeInactive));
        }
        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var list = new List<Component>();
            Collect(this, type, includeInactive, list, false);
            return list.ToArray();
        }

        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_transform; t != null; t = t.m_parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                Component c = t.gameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return Cast<T>(GetComponentsInParent(typeof(T), includeInactive)); }
        public Component[] GetComponentsInParent(Type type, bool includeInactive = false)
        {
            var list = new List<Component>();
            for (Transform t = m_transform; t != null; t = t.m_parent)
                if (includeInactive || t.gameObject.activeInHierarchy) list.AddRange(t.gameObject.GetComponents(type));
            return list.ToArray();
        }

        static void Collect(GameObject go, Type type, bool includeInactive, List<Component> list, bool firstOnly)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.m_components)
                if (!c.m_destroyed && type.IsInstanceOfType(c)) { list.Add(c); if (firstOnly) return; }
            foreach (Transform child in go.m_transform.m_children.ToArray())
            {
                Collect(child.gameObject, type, includeInactive, list, firstOnly);
                if (firstOnly && list.Count > 0) return;
            }
        }

        static T[] Cast<T>(Component[] components)
        {
            var result = new T[components.Length];
            for (int i = 0; i < components.Length; i++) result[i] = (T)(object)components[i];
            return result;
        }

        // ---- messages ----
        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = Messages.SendToObject(this, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool received = Broadcast(this, methodName, parameter, true);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }
        static bool Broadcast(GameObject go, string methodName, object parameter, bool self)
        {
            if (!self && !go.activeInHierarchy) return false;
            bool received = Messages.SendToObject(go, methodName, parameter);
            foreach (Transform child in go.m_transform.m_children.ToArray())
                received |= Broadcast(child.gameObject, methodName, parameter, false);
            return received;
        }

        public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            for (Transform t = m_transform; t != null; t = t.m_parent)
                received |= Messages.SendToObject(t.gameObject, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessageUpwards " + methodName + " has no receiver!");
        }

        // ---- static lookups over active scene objects ----
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                Transform t = go.m_transform;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--)
                {
                    t = t.m_parent;
                    ok = t != null && t.gameObject.name == parts[i];
                }
                if (ok && (!rooted || t.m_parent == null)) return go;
            }
            return null;
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        /// <summary>
        /// A tag that is not defined finds nothing here and gives null, unlike Unity, which throws
        /// a UnityException for an undefined tag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Engine.LiveObjects()) if (go.activeInHierarchy && go.m_tag == tag) return go;
            return null;
        }
        /// <summary>
        /// An undefined tag gives an empty array here, unlike Unity, which throws a UnityException
        /// for it.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (GameObject go in Engine.LiveObjects()) if (go.activeInHierarchy && go.m_tag == tag) list.Add(go);
            return list.ToArray();
        }
    }
}
