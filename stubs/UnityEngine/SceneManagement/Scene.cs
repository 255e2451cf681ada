// Stand-in for UnityEngine.SceneManagement.Scene: a handle on a loaded scene (name, build index, roots).
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    internal sealed class SceneData
    {
        static int s_nextHandle;
        public readonly string name;
        public readonly int buildIndex;
        public readonly int handle = ++s_nextHandle;
        public bool isLoaded = true;
        public SceneData(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
    }

    public struct Scene
    {
        internal readonly SceneData m_data;
        internal Scene(SceneData data) { m_data = data; }

        public string name { get { return m_data == null ? null : m_data.name; } }
        public int buildIndex { get { return m_data == null ? -1 : m_data.buildIndex; } }
        public bool isLoaded { get { return m_data != null && m_data.isLoaded; } }
        public int handle { get { return m_data == null ? 0 : m_data.handle; } }
        /// <summary>
        /// The path is built from the name, while Unity gives the scene's real asset path.
        /// </summary>
        public string path { get { return m_data == null ? null : "Assets/Scenes/" + m_data.name + ".unity"; } }
        public int rootCount { get { return GetRootGameObjects().Length; } }
        public bool IsValid() { return m_data != null; }

        public GameObject[] GetRootGameObjects()
        {
            var list = new List<GameObject>();
            GetRootGameObjects(list);
            return list.ToArray();
        }

        public void GetRootGameObjects(List<GameObject> rootGameObjects)
        {
            rootGameObjects.Clear();
            if (m_data == null) return;
            foreach (GameObject go in Engine.LiveObjects())
                if (go.m_transform.m_parent == null && go.m_scene == m_data) rootGameObjects.Add(go);
        }

        public static bool operator ==(Scene a, Scene b) { return a.m_data == b.m_data; }
        public static bool operator !=(Scene a, Scene b) { return a.m_data != b.m_data; }
        public override bool Equals(object other) { return other is Scene s && s.m_data == m_data; }
        public override int GetHashCode() { return handle; }
        public override string ToString() { return name; }
    }
}
