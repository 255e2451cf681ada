// Stand-in for UnityEngine.SceneManagement.SceneManager: loading a scene destroys the scene's objects (not DontDestroyOnLoad ones) and asks the host's SceneBuilder to create the new scene's objects.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public static partial class SceneManager
    {
        internal static SceneData s_active = new SceneData("", -1);
        internal static readonly SceneData s_ddolScene = new SceneData("DontDestroyOnLoad", -1);
        static readonly List<Pending> s_pending = new List<Pending>();

        class Pending
        {
            public string name;
            public AsyncOperation op;
            public int frame;
            public bool sync;
        }

        /// <summary>Stub-only: the host's builder; it creates the named scene's objects (blanks filled, Awake deferred).</summary>
        public static Action<string> SceneBuilder;

        /// <summary>Stub-only: scene names in build order; a scene's buildIndex is its position here.</summary>
        public static List<string> BuildScenes = new List<string>();

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;

        public static int sceneCount { get { return 1; } }
        public static int sceneCountInBuildSettings { get { return BuildScenes.Count; } }
        public static Scene GetActiveScene() { return new Scene(s_active); }

        public static void LoadScene(int sceneBuildIndex) { LoadScene(NameOf(sceneBuildIndex)); }
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (!Check(sceneName, mode)) return;
            if (Engine.s_inFrame) s_pending.Add(new Pending { name = sceneName, sync = true, frame = Time.frameCount });
            else Load(sceneName);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(NameOf(sceneBuildIndex)); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (!Check(sceneName, mode)) return null;
            var op = new AsyncOperation();
            s_pending.Add(new Pending { name = sceneName, op = op, frame = Time.frameCount });
            return op;
        }

        static string NameOf(int index)
        {
            if (index >= 0 && index < BuildScenes.Count) return BuildScenes[index];
            Debug.LogError("Scene with build index " + index + " couldn't be loaded: it is not in the build settings");
            return null;
        }

        static bool Check(string name, LoadSceneMode mode)
        {
            if (name == null) return false;
            if (mode == LoadSceneMode.Additive) Debug.LogWarning("LoadSceneMode.Additive is loaded as Single here");
            // An empty list accepts any name, while Unity rejects a scene missing from the build
            // settings.
            if (BuildScenes.Count > 0 && !BuildScenes.Contains(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return false;
            }
            return true;
        }

        /// <summary>Async loads requested before this frame run at its start; sync loads made during a frame at its end.</summary>
        internal static void ProcessPendingLoads(bool endOfFrame)
        {
            foreach (Pending p in s_pending.ToArray())
            {
                if (p.sync != endOfFrame) continue;
                if (!p.sync && p.frame >= Time.frameCount) continue;
                if (!p.sync && !p.op.allowSceneActivation) { p.op.progress = 0.9f; continue; }
                s_pending.Remove(p);
                Load(p.name);
                if (p.op != null) p.op.Complete();
            }
        }

        static void Load(string name)
        {
            int index = BuildScenes.IndexOf(name);
            SceneData old = s_active;
            foreach (GameObject go in Engine.LiveObjects())
                if (go.m_transform.m_parent == null && go.m_scene != s_ddolScene) Engine.DestroyNow(go);
            old.isLoaded = false;
            Raise(() => { if (sceneUnloaded != null) sceneUnloaded(new Scene(old)); });

            s_active = new SceneData(name, index);
            Time.LevelLoaded();
            Engine.s_buildDepth++;
            List<MonoBehaviour> outer = Engine.BeginCollect();
            try
            {
                if (SceneBuilder != null) SceneBuilder(name);
            }
            catch (Exception e) { Debug.LogException(e); }
            finally
            {
                Engine.s_buildDepth--;
                Engine.EndCollect(outer);
            }
            // As in Unity, the first scene of a run gets no OnLevelWasLoaded.
            if (old.name.Length > 0) Engine.Broadcast("OnLevelWasLoaded", index);
            // Listeners always get Single, even for an Additive request, while Unity passes the
            // mode asked for.
            Raise(() => { if (sceneLoaded != null) sceneLoaded(new Scene(s_active), LoadSceneMode.Single); });
        }

        static void Raise(Action a)
        {
            try { a(); } catch (Exception e) { Debug.LogException(e); }
        }

        internal static void Reset()
        {
            s_pending.Clear();
            s_active = new SceneData("", -1);
        }
    }
}
