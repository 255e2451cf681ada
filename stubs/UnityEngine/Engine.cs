// Stub-only: the player loop that Unity would run. The host and the tests drive it: Frame advances Time and runs Start, Update, coroutines, LateUpdate, frame callbacks (tweens...), end-of-frame coroutines and pending destroys. It also keeps the live scene objects and sends the lifecycle messages.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class Engine
    {
        static readonly List<GameObject> s_objects = new List<GameObject>();       // live scene objects, creation order
        static readonly List<MonoBehaviour> s_monos = new List<MonoBehaviour>();    // live scripts
        static bool s_monosDirty;
        static readonly List<MonoBehaviour> s_pendingStarts = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, double>> s_pendingDestroys = new List<KeyValuePair<Object, double>>();
        static int s_seq;
        static readonly Dictionary<Type, int> s_orders = new Dictionary<Type, int>();

        internal static bool s_inFrame, s_inEndOfFrame;
        internal static int s_buildDepth;       // inside a scene builder: blanks filled, messages deferred
        internal static int s_assetDepth;       // making a prefab asset: objects are assets
        internal static int s_blankMode;        // FillBlanks outside a build
        internal static int s_cloning;          // inside Instantiate: no blanks
        internal static List<MonoBehaviour> s_collector;   // where deferred scripts go (build or clone)

        /// <summary>Callbacks run once per frame after LateUpdate (DOTween and other stand-ins hook here).</summary>
        public static event Action OnFrame;
        public static void AddFrameCallback(Action callback) { OnFrame += callback; }
        public static void RemoveFrameCallback(Action callback) { OnFrame -= callback; }

        /// <summary>True while a scene builder runs (components added now get blanks and deferred Awake).</summary>
        public static bool IsBuilding { get { return s_buildDepth > 0; } }
        public static bool InFrame { get { return s_inFrame; } }

        /// <summary>The live scene objects (DontDestroyOnLoad ones included), in creation order.</summary>
        public static GameObject[] Objects { get { return LiveObjects(); } }

        // ---------------- the loop ----------------

        public static void Frame(float deltaSeconds = 1f / 60f)
        {
            if (s_inFrame) { Debug.LogError("Engine.Frame called inside a frame"); return; }
            s_inFrame = true;
            try
            {
                Time.Advance(deltaSeconds);
                SceneManager.ProcessPendingLoads(false);
                RunStarts();
                // No FixedUpdate message and no physics step run in this frame; Unity's loop runs
                // them before Update.
                RunMessage("Update");
                Coroutines.RunPhase(false);
                RunMessage("LateUpdate");
                RunFrameCallbacks();
                s_inEndOfFrame = true;
                Coroutines.RunPhase(true);
                s_inEndOfFrame = false;
                // Destroys run after the end-of-frame coroutines here; in Unity, objects destroyed
                // during Update are gone before rendering, and so before a WaitForEndOfFrame
                // coroutine resumes.
                ProcessDestroys();
                SceneManager.ProcessPendingLoads(true);
                s_objects.RemoveAll(o => o.m_destroyed);
            }
            finally
            {
                Input.EndFrame();
                s_inFrame = false;
                s_inEndOfFrame = false;
            }
        }

        public static void RunFor(float seconds, float step = 1f / 60f)
        {
            int n = Math.Max(1, (int)Math.Ceiling(seconds / step - 1e-4));
            for (int i = 0; i < n; i++) Frame(step);
        }

        /// <summary>Destroys everything and clears time, scenes, DontDestroyOnLoad, input, coroutines, frame callbacks,
        /// loaded assets and Application/Screen settings (host hooks such as SceneManager.SceneBuilder, BuildScenes,
        /// Resources.Prefabs/Loader/Folder and PlayerPrefs.FilePath stay).</summary>
        public static void Reset()
        {
            foreach (GameObject go in LiveObjects())
                if (go.m_transform.m_parent == null) DestroyNow(go);
            s_objects.Clear();
            s_monos.Clear();
            s_pendingStarts.Clear();
            s_pendingDestroys.Clear();
            Coroutines.Reset();
            OnFrame = null;
            s_collector = null;
            s_buildDepth = s_assetDepth = s_blankMode = s_cloning = 0;
            s_inFrame = s_inEndOfFrame = false;
            Time.Reset();
            Input.Reset();
            SceneManager.Reset();
            Resources.ClearCache();
            Application.ResetState();
        }

        /// <summary>Sends a message (with an optional argument) to every enabled script on an active object.</summary>
        public static void Broadcast(string message, object arg = null)
        {
            foreach (MonoBehaviour mb in s_monos.ToArray())
                if (!mb.m_destroyed && mb.m_enabled && !mb.m_deferred && mb.gameObject.activeInHierarchy)
                    Messages.Send(mb, message, arg);
        }

        static void RunStarts()
        {
            while (s_pendingStarts.Count > 0)
            {
                List<MonoBehaviour> batch = SortByOrder(s_pendingStarts);
                s_pendingStarts.Clear();
                foreach (MonoBehaviour mb in batch)
                {
                    mb.m_startQueued = false;
                    if (mb.m_destroyed || !mb.m_onEnabled || mb.m_started) continue;
                    mb.m_started = true;
                    Messages.Send(mb, "Start");
                }
            }
        }

        static void RunMessage(string message)
        {
            if (s_monosDirty)
            {
                s_monos.RemoveAll(m => m.m_destroyed);
                List<MonoBehaviour> sorted = SortByOrder(s_monos);
                s_monos.Clear();
                s_monos.AddRange(sorted);
                s_monosDirty = false;
            }
            foreach (MonoBehaviour mb in s_monos.ToArray())
                if (!mb.m_destroyed && mb.m_started && mb.m_onEnabled) Messages.Send(mb, message);
        }

        static void RunFrameCallbacks()
        {
            Action callbacks = OnFrame;
            if (callbacks == null) return;
            foreach (Action a in callbacks.GetInvocationList())
            {
                try { a(); } catch (Exception e) { Debug.LogException(e); }
            }
        }

        static void ProcessDestroys()
        {
            for (int round = 0; round < 10 && s_pendingDestroys.Count > 0; round++)
            {
                var due = new List<Object>();
                var keep = new List<KeyValuePair<Object, double>>();
                foreach (var p in s_pendingDestroys)
                    if (p.Value <= Time.s_time + 1e-5) due.Add(p.Key); else keep.Add(p);
                if (due.Count == 0) break;
                s_pendingDestroys.Clear();
                s_pendingDestroys.AddRange(keep);
                foreach (Object o in due) DestroyNow(o);
            }
        }

        // ---------------- execution order ----------------

        internal static int OrderOf(Type t)
        {
            int order;
            if (s_orders.TryGetValue(t, out order)) return order;
            var attr = (DefaultExecutionOrder)Attribute.GetCustomAttribute(t, typeof(DefaultExecutionOrder), true);
            order = attr == null ? 0 : attr.order;
            s_orders[t] = order;
            return order;
        }

        static List<MonoBehaviour> SortByOrder(IEnumerable<MonoBehaviour> list)
        {
            // Scripts with equal DefaultExecutionOrder run in creation order here; Unity gives no
            // fixed order among them.
            return list.OrderBy(m => OrderOf(m.GetType())).ThenBy(m => m.m_seq).ToList();
        }

        // ---------------- objects and components ----------------

        internal static GameObject[] LiveObjects()
        {
            var list = new List<GameObject>(s_objects.Count);
            foreach (GameObject go in s_objects) if (!go.m_destroyed) list.Add(go);
            return list.ToArray();
        }

        internal static IEnumerable<Object> FindOfType(Type type, bool includeInactive)
        {
            bool wantObjects = typeof(GameObject).IsAssignableFrom(type);
            foreach (GameObject go in LiveObjects())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (wantObjects) { yield return go; continue; }
                foreach (Component c in go.m_components.ToArray())
                    if (!c.m_destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static void RegisterObject(GameObject go)
        {
            go.m_asset = s_assetDepth > 0;
            if (go.m_asset) return;
            go.m_scene = SceneManager.s_active;
            s_objects.Add(go);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            // Unity throws a MissingReferenceException for AddComponent on a destroyed GameObject;
            // here it logs an error and returns null.
            if (!Object.IsAlive(go)) { Debug.LogError("AddComponent on a destroyed GameObject"); return null; }
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform))
            {
                Debug.LogError("AddComponent: cannot add " + (type == null ? "null" : type.FullName));
                return null;
            }
            foreach (RequireComponent req in Attribute.GetCustomAttributes(type, typeof(RequireComponent), true))
                foreach (Type needed in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (needed != null && !needed.IsAbstract && needed != typeof(Transform) && go.GetComponent(needed) == null)
                        AddComponent(go, needed);
            Component c;
            try { c = type.GetConstructor(AnyInstance, null, Type.EmptyTypes, null) != null ? (Component)Activator.CreateInstance(type, true) : Unconstructed(type); }
            catch (Exception e)
            {
                Debug.LogException(e is System.Reflection.TargetInvocationException && e.InnerException != null ? e.InnerException : e);
                return null;
            }
            AttachComponent(go, c);
            return c;
        }

        const System.Reflection.BindingFlags AnyInstance = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;

        /// <summary>A script with no parameterless constructor is made, as Unity makes it, without one: only the
        /// constructor of its nearest base class that has one runs.</summary>
        static Component Unconstructed(Type type)
        {
            object c = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            Type owner = type.BaseType;
            while (owner.GetConstructor(AnyInstance, null, Type.EmptyTypes, null) == null) owner = owner.BaseType;
            owner.GetConstructor(AnyInstance, null, Type.EmptyTypes, null).Invoke(c, null);
            return (Component)c;
        }

        internal static void AttachComponent(GameObject go, Component c)
        {
            c.m_gameObject = go;
            c.m_seq = ++s_seq;
            go.m_components.Add(c);
            if (c is Transform) return;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && go.IsLive) { s_monos.Add(mb); s_monosDirty = true; }
            if ((s_buildDepth > 0 || s_blankMode > 0 || go.m_asset) && s_cloning == 0) Blanks.Fill(c);
            if (mb == null || !go.IsLive || c.m_destroyed) return;
            if (s_collector != null) { mb.m_deferred = true; s_collector.Add(mb); }
            else Refresh(mb);
        }

        /// <summary>Brings a script's messages in line with its state: Awake when first active, OnEnable/OnDisable,
        /// Start queued; its coroutines stop when its object goes inactive.</summary>
        internal static void Refresh(MonoBehaviour mb)
        {
            if (mb.m_destroyed || mb.m_deferred) return;
            GameObject go = mb.gameObject;
            if (go == null || !go.IsLive || go.m_dying) return;
            bool active = go.activeInHierarchy;
            if (active && !mb.m_awoken)
            {
                mb.m_awoken = true;
                Messages.Send(mb, "Awake");
                if (mb.m_destroyed || go.m_dying) return;
                active = go.activeInHierarchy;
            }
            bool want = active && mb.m_enabled;
            if (want && !mb.m_onEnabled)
            {
                mb.m_onEnabled = true;
                if (!mb.m_started && !mb.m_startQueued) { mb.m_startQueued = true; s_pendingStarts.Add(mb); }
                Messages.Send(mb, "OnEnable");
            }
            else if (!want && mb.m_onEnabled)
            {
                mb.m_onEnabled = false;
                Messages.Send(mb, "OnDisable");
            }
            if (!active && mb.m_coroutines.Count > 0) mb.StopAllCoroutines();
        }

        internal static void RefreshHierarchy(GameObject root)
        {
            var all = new List<GameObject>();
            CollectHierarchy(root, all);
            foreach (GameObject go in all)
                foreach (Component c in go.m_components.ToArray())
                    if (c is MonoBehaviour mb) Refresh(mb);
        }

        /// <summary>Sends Awake to every deferred script (ordered by DefaultExecutionOrder, then creation), then OnEnable.</summary>
        internal static void ActivateDeferred(List<MonoBehaviour> list)
        {
            List<MonoBehaviour> ordered = SortByOrder(list);
            foreach (MonoBehaviour mb in ordered) mb.m_deferred = false;
            foreach (MonoBehaviour mb in ordered)
            {
                GameObject go = mb.gameObject;
                if (mb.m_destroyed || go == null || !go.IsLive || go.m_dying || !go.activeInHierarchy || mb.m_awoken) continue;
                mb.m_awoken = true;
                Messages.Send(mb, "Awake");
            }
            foreach (MonoBehaviour mb in ordered) Refresh(mb);
        }

        static void CollectHierarchy(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.m_transform.m_children.ToArray()) CollectHierarchy(child.gameObject, into);
        }

        // ---------------- destruction ----------------

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (!Object.IsAlive(obj)) return;
            s_pendingDestroys.Add(new KeyValuePair<Object, double>(obj, Time.s_time + Math.Max(0f, t)));
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj)) return;
            if (obj is GameObject go) DestroyGameObject(go);
            else if (obj is Transform) Debug.LogError("Can't destroy Transform component. Destroy the GameObject instead.");
            else if (obj is Component c) DestroyComponent(c);
            else obj.m_destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.m_dying) return;
            var all = new List<GameObject>();
            CollectHierarchy(go, all);
            foreach (GameObject g in all) g.m_dying = true;
            if (!go.m_asset)
            {
                foreach (GameObject g in all)
                    foreach (Component c in g.m_components.ToArray())
                        if (c is MonoBehaviour mb && mb.m_onEnabled && !mb.m_destroyed) { mb.m_onEnabled = false; Messages.Send(mb, "OnDisable"); }
                foreach (GameObject g in all)
                    foreach (Component c in g.m_components.ToArray())
                        if (c is MonoBehaviour mb && mb.m_awoken && !mb.m_destroyed) Messages.Send(mb, "OnDestroy");
            }
            foreach (GameObject g in all)
            {
                foreach (Component c in g.m_components.ToArray()) Kill(c);
                g.m_destroyed = true;
            }
            Transform p = go.m_transform.m_parent;
            if (p != null) p.m_children.Remove(go.m_transform);
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb && c.m_gameObject.IsLive)
            {
                if (mb.m_onEnabled) { mb.m_onEnabled = false; Messages.Send(mb, "OnDisable"); }
                if (mb.m_awoken && !mb.m_destroyed) Messages.Send(mb, "OnDestroy");
            }
            Kill(c);
            c.m_gameObject.m_components.Remove(c);
        }

        static void Kill(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                Coroutines.CancelInvoke(mb, null);
                s_monosDirty = true;
            }
            c.m_destroyed = true;
        }

        // ---------------- scene-build scopes (used by SceneManager, Resources, Cloner) ----------------

        internal static List<MonoBehaviour> BeginCollect()
        {
            List<MonoBehaviour> previous = s_collector;
            s_collector = new List<MonoBehaviour>();
            return previous;
        }

        /// <summary>Ends a collecting scope: hands the scripts to the outer scope if any, else activates them.</summary>
        internal static void EndCollect(List<MonoBehaviour> previous)
        {
            List<MonoBehaviour> mine = s_collector;
            s_collector = previous;
            if (previous != null) previous.AddRange(mine);
            else ActivateDeferred(mine);
        }
    }
}
