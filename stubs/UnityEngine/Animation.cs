// Stand-in for UnityEngine's animation types (Animation, AnimationState, AnimationClip, AnimationEvent, Animator, AnimationCurve, Keyframe, WrapMode, PlayMode): they keep what was played and set; a playing Animation state's time advances each frame (by a frame callback) and stops or wraps at the clip's length; an Animator plays the clip that its controller leads a bool to and calls the clip's events on its object. Nothing is animated.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

    public partial class AnimationClip : Object
    {
        public AnimationClip() { m_name = ""; }
        /// <summary>Seconds; settable here (the host may give a clip its length), 1 by default.</summary>
        public float length { get; set; } = 1f;
        public float frameRate { get; set; } = 60f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; } = true;

        readonly List<AnimationEvent> m_events = new List<AnimationEvent>();
        public AnimationEvent[] events
        {
            get { return m_events.ToArray(); }
            set { m_events.Clear(); if (value != null) m_events.AddRange(value); }
        }
        public void AddEvent(AnimationEvent evt) { m_events.Add(evt); }
    }

    /// <summary>A call, by its function name, that a clip makes on the animated object at a time of the clip.</summary>
    public sealed class AnimationEvent
    {
        public float time { get; set; }
        public string functionName { get; set; }
    }

    public partial class AnimationState
    {
        internal Animation m_owner;
        public string name { get; set; }
        public AnimationClip clip { get; internal set; }
        public bool enabled { get; set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public float weight { get; set; } = 1f;
        public int layer { get; set; }
        public WrapMode wrapMode { get; set; }
        public float length { get { return clip == null ? 0f : clip.length; } }
        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }
        public float normalizedSpeed
        {
            get { return length > 0f ? speed / length : 0f; }
            set { speed = value * length; }
        }
    }

    public sealed partial class Animation : Behaviour, IEnumerable
    {
        static readonly List<Animation> s_playing = new List<Animation>();
        static readonly Action s_tick = Tick;

        List<AnimationClip> m_clips = new List<AnimationClip>();   // copied by Instantiate
        Dictionary<string, AnimationState> m_states;               // made from m_clips on first use (not shared by clones)

        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public bool animatePhysics { get; set; }

        Dictionary<string, AnimationState> StateMap
        {
            get
            {
                if (m_states == null)
                {
                    m_states = new Dictionary<string, AnimationState>();
                    foreach (AnimationClip c in m_clips) if (c != null) AddState(c, c.name);
                }
                return m_states;
            }
        }
        IEnumerable<AnimationState> States { get { return new List<AnimationState>(StateMap.Values); } }

        AnimationState AddState(AnimationClip c, string name)
        {
            var s = new AnimationState { m_owner = this, clip = c, name = name, wrapMode = c.wrapMode != WrapMode.Default ? c.wrapMode : wrapMode };
            StateMap[name] = s;
            return s;
        }

        AnimationState Find(string name) { AnimationState s; return name != null && StateMap.TryGetValue(name, out s) ? s : null; }

        /// <summary>The state of a clip. Scene data is not known here, so a name without a clip gets a blank clip
        /// of that name (Unity would give null).</summary>
        public AnimationState this[string name]
        {
            get
            {
                AnimationState s = Find(name);
                if (s != null) return s;
                AddClip(new AnimationClip { name = name }, name);
                return Find(name);
            }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null) return;
            m_clips.Add(clip);
            AddState(clip, newName ?? clip.name);
            if (this.clip == null) this.clip = clip;
        }
        /// <summary>
        /// The frame range is ignored here and the whole clip is added under the new name, where
        /// Unity would cut a new clip from firstFrame to lastFrame.
        /// </summary>
        public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame) { AddClip(clip, newName); }
        public void RemoveClip(string clipName)
        {
            AnimationState s = Find(clipName);
            if (s == null) return;
            StateMap.Remove(clipName);
            m_clips.Remove(s.clip);
        }
        public AnimationClip GetClip(string name) { AnimationState s = Find(name); return s == null ? null : s.clip; }
        public int GetClipCount() { return StateMap.Count; }

        public bool isPlaying { get { foreach (AnimationState s in StateMap.Values) if (s.enabled) return true; return false; } }
        public bool IsPlaying(string name) { AnimationState s = Find(name); return s != null && s.enabled; }

        public bool Play() { return Play(PlayMode.StopSameLayer); }
        public bool Play(PlayMode mode) { return clip != null && Play(FindName(clip), mode); }
        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

        /// <summary>Starts a state from its current time (a stopped state is at 0); others stop.</summary>
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState target = this[animation];
            foreach (AnimationState s in States)
                if (s != target && (mode == PlayMode.StopAll || s.layer == target.layer)) StopState(s);
            target.enabled = true;
            target.weight = 1f;
            if (!s_playing.Contains(this)) s_playing.Add(this);
            Engine.RemoveFrameCallback(s_tick);
            Engine.AddFrameCallback(s_tick);
            // Returns true even for a name that had no clip, because the indexer makes a blank
            // one, where Unity returns false when the animation cannot be played.
            return true;
        }

        /// <summary>
        /// CrossFade here switches at once and ignores fadeLength, so no two states blend, where
        /// Unity fades the weights over that time.
        /// </summary>
        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }
        /// <summary>
        /// PlayQueued here plays at once instead of waiting for the playing states to finish as
        /// Unity does.
        /// </summary>
        public AnimationState PlayQueued(string animation) { Play(animation); return this[animation]; }
        public AnimationState PlayQueued(string animation, QueueMode queue) { Play(animation); return this[animation]; }

        public void Stop() { foreach (AnimationState s in States) StopState(s); }
        public void Stop(string name) { AnimationState s = Find(name); if (s != null) StopState(s); }
        public void Rewind() { foreach (AnimationState s in States) s.time = 0f; }
        public void Rewind(string name) { AnimationState s = Find(name); if (s != null) s.time = 0f; }
        /// <summary>
        /// Sample does nothing here, as nothing is animated, where Unity applies the states'
        /// current times to the object.
        /// </summary>
        public void Sample() { }

        public IEnumerator GetEnumerator() { return States.GetEnumerator(); }

        string FindName(AnimationClip c)
        {
            foreach (AnimationState s in StateMap.Values) if (s.clip == c) return s.name;
            AddClip(c, c.name);
            return c.name;
        }

        static void StopState(AnimationState s) { s.enabled = false; s.time = 0f; }

        static void Tick()
        {
            float dt = Time.deltaTime;
            foreach (Animation a in s_playing.ToArray())
            {
                if (!IsAlive(a)) { s_playing.Remove(a); continue; }
                if (!a.enabled || a.gameObject == null || !a.gameObject.activeInHierarchy) continue;
                bool any = false;
                foreach (AnimationState s in a.States)
                {
                    if (!s.enabled) continue;
                    s.time += dt * s.speed;
                    float len = s.length;
                    if (len > 0f && s.time >= len)
                    {
                        // PingPong wraps like Loop here, starting again from 0, where Unity plays
                        // every second pass backward.
                        if (s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong) s.time %= len;
                        else if (s.wrapMode == WrapMode.ClampForever) s.time = len;
                        else { StopState(s); continue; }
                    }
                    any = true;
                }
                if (!any) s_playing.Remove(a);
            }
        }
    }

    public partial class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
        /// <summary>Stub-only: the controller's transitions, as the clip that a bool parameter leads to while it
        /// is true (the host gives them, as the controller asset holds them).</summary>
        public Dictionary<string, AnimationClip> ClipsWhileTrue { get; } = new Dictionary<string, AnimationClip>();
    }

    /// <summary>Keeps its parameters and the last state played or crossfaded to. A bool set true plays the clip
    /// that the controller leads it to (set false, the clip is left): while the animator is enabled and active its
    /// time advances each frame, the clip's events are sent to the object as their time passes, and it stops at
    /// its length.</summary>
    public partial class Animator : Behaviour
    {
        static readonly List<Animator> s_playing = new List<Animator>();
        static readonly Action s_tick = Tick;

        readonly Dictionary<string, object> m_params = new Dictionary<string, object>();
        readonly HashSet<string> m_triggers = new HashSet<string>();
        AnimationClip m_clip;
        float m_time;

        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public bool applyRootMotion { get; set; }
        /// <summary>Stub-only: the state last given to Play or CrossFade.</summary>
        public string CurrentState { get; private set; }

        public void SetBool(string name, bool value)
        {
            bool was = GetBool(name);
            m_params[name] = value;
            AnimationClip clip;
            if (was == value || runtimeAnimatorController == null || !runtimeAnimatorController.ClipsWhileTrue.TryGetValue(name, out clip))
                return;
            if (!value)
            {
                if (m_clip == clip) m_clip = null;
                return;
            }
            m_clip = clip;
            m_time = 0f;
            CurrentState = clip.name;
            if (!s_playing.Contains(this)) s_playing.Add(this);
            Engine.RemoveFrameCallback(s_tick);
            Engine.AddFrameCallback(s_tick);
        }
        public bool GetBool(string name) { object v; return m_params.TryGetValue(name, out v) && v is bool b && b; }
        public void SetFloat(string name, float value) { m_params[name] = value; }
        public float GetFloat(string name) { object v; return m_params.TryGetValue(name, out v) && v is float f ? f : 0f; }
        public void SetInteger(string name, int value) { m_params[name] = value; }
        public int GetInteger(string name) { object v; return m_params.TryGetValue(name, out v) && v is int i ? i : 0; }
        /// <summary>
        /// A trigger stays set here until ResetTrigger, where Unity's state machine consumes it
        /// when a transition uses it.
        /// </summary>
        public void SetTrigger(string name) { m_triggers.Add(name); }
        public void ResetTrigger(string name) { m_triggers.Remove(name); }
        /// <summary>Stub-only: whether a trigger was set and not reset.</summary>
        public bool IsTriggerSet(string name) { return m_triggers.Contains(name); }

        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }
        /// <summary>
        /// Only the name is recorded: Play and CrossFade start no clip here and ignore layer, time
        /// and duration, where Unity moves the state machine to that state; only SetBool plays a
        /// clip in this stub.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) { CurrentState = stateName; }
        public void CrossFade(string stateName, float transitionDuration) { CurrentState = stateName; }
        public void CrossFade(string stateName, float transitionDuration, int layer) { CurrentState = stateName; }
        public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime) { CurrentState = stateName; }
        public void Rebind() { }
        /// <summary>
        /// Update does nothing here, where Unity advances the animator by deltaTime; time moves
        /// only in the frame callback.
        /// </summary>
        public void Update(float deltaTime) { }

        static void Tick()
        {
            foreach (Animator a in s_playing.ToArray())
            {
                if (!IsAlive(a) || a.m_clip == null) { s_playing.Remove(a); continue; }
                if (!a.enabled || !a.gameObject.activeInHierarchy) continue;
                AnimationClip clip = a.m_clip;
                float from = a.m_time;
                a.m_time = Mathf.Min(from + Time.deltaTime * a.speed, clip.length);
                foreach (AnimationEvent e in clip.events)
                    if ((e.time > from || from == 0f && e.time == 0f) && e.time <= a.m_time)
                        a.SendMessage(e.functionName);
                if (a.m_time >= clip.length && a.m_clip == clip) a.m_clip = null;
            }
        }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0f; }
        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
        }
    }

    /// <summary>Hermite curve through its keys, clamped outside them; no keys evaluate to 0.</summary>
    [Serializable]
    public partial class AnimationCurve
    {
        [SerializeField] Keyframe[] m_keys = new Keyframe[0];

        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public Keyframe[] keys
        {
            get { return (Keyframe[])(m_keys ?? new Keyframe[0]).Clone(); }
            set
            {
                var k = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
                Array.Sort(k, (a, b) => a.time.CompareTo(b.time));
                m_keys = k;
            }
        }
        public int length { get { return m_keys == null ? 0 : m_keys.Length; } }
        public Keyframe this[int index] { get { return m_keys[index]; } }
        /// <summary>
        /// Both wrap modes are kept but Evaluate ignores them and always clamps to the end keys,
        /// where Unity also loops or ping-pongs by them.
        /// </summary>
        public WrapMode preWrapMode { get; set; } = WrapMode.ClampForever;
        public WrapMode postWrapMode { get; set; } = WrapMode.ClampForever;

        public int AddKey(float time, float value) { return AddKey(new Keyframe(time, value)); }
        public int AddKey(Keyframe key)
        {
            var list = new List<Keyframe>(keys);
            if (list.Exists(k => k.time == key.time)) return -1;
            list.Add(key);
            keys = list.ToArray();
            return Array.FindIndex(m_keys, k => k.time == key.time);
        }
        public void RemoveKey(int index) { var list = new List<Keyframe>(keys); list.RemoveAt(index); keys = list.ToArray(); }

        public float Evaluate(float time)
        {
            Keyframe[] k = m_keys;
            if (k == null || k.Length == 0) return 0f;
            if (time <= k[0].time) return k[0].value;
            if (time >= k[k.Length - 1].time) return k[k.Length - 1].value;
            int i = 0;
            while (time > k[i + 1].time) i++;
            Keyframe a = k[i], b = k[i + 1];
            float dt = b.time - a.time;
            if (dt <= 0f) return b.value;
            float s = (time - a.time) / dt, s2 = s * s, s3 = s2 * s;
            if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;   // stepped
            return (2f * s3 - 3f * s2 + 1f) * a.value + (s3 - 2f * s2 + s) * dt * a.outTangent
                 + (-2f * s3 + 3f * s2) * b.value + (s3 - s2) * dt * b.inTangent;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float t = timeEnd == timeStart ? 0f : (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, t), new Keyframe(timeEnd, valueEnd, t, 0f));
        }
        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
        }
        public static AnimationCurve Constant(float timeStart, float timeEnd, float value)
        {
            return new AnimationCurve(new Keyframe(timeStart, value, 0f, 0f), new Keyframe(timeEnd, value, 0f, 0f));
        }
    }
}
