// Stand-in for DOTween's Tween, Tweener and Sequence (DG.Tweening): tweens that run on the stand-in player loop, ease their value each frame and call their callbacks.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Each tween registers with TweenManager when it is constructed, and the manager's frame
    /// callback calls Advance on the free tweens. Advance first uses up the delay and then calls
    /// Goto. On the first move, Goto runs Startup to capture the start values. Goto then splits the
    /// position into a loop index and a time inside that loop, applies them through ApplyAt, fires
    /// OnStart, OnUpdate and OnComplete, and auto-kills the tween at the end. A Sequence takes its
    /// children out of the manager and drives them itself by calling their Goto from its own
    /// ApplyAt.
    /// </summary>
    public abstract class Tween
    {
        public object id;
        public object target;
        public float timeScale = 1f;

        internal float m_duration;
        internal float m_delay;
        internal int m_loops = 1;
        internal LoopType m_loopType = LoopType.Restart;
        internal Ease m_ease;
        internal bool m_independentUpdate;
        internal bool m_autoKill = true;
        internal bool m_isRelative;
        internal bool m_active = true;
        internal bool m_playing = true;
        internal bool m_started;
        internal bool m_complete;
        internal bool m_onStartCalled;
        internal Sequence m_sequence;           // set when nested in a sequence: the sequence drives it
        internal double m_delayElapsed;
        internal double m_position;             // time since the delay ended, over all loops

        internal TweenCallback m_onComplete, m_onUpdate, m_onStart, m_onKill;

        internal Tween() { TweenManager.Add(this); }

        /// <summary>Captures the start values (when the tween first plays after its delay).</summary>
        internal abstract void Startup();
        /// <summary>Applies the value at a position inside one loop (0..duration) of the given loop index.</summary>
        internal abstract void ApplyAt(int loopIndex, float positionInLoop);

        internal bool Infinite { get { return m_loops < 0 && m_sequence == null; } }
        internal int Loops { get { return m_loops < 0 ? (m_sequence == null ? -1 : 1) : Math.Max(1, m_loops); } }
        internal double FullDuration { get { return Infinite ? double.PositiveInfinity : (double)m_duration * Loops; } }

        /// <summary>Advances a free (not nested) tween by a frame.</summary>
        internal void Advance(float dt)
        {
            if (!m_active || !m_playing || m_sequence != null) return;
            dt *= timeScale;
            if (m_delayElapsed < m_delay)
            {
                m_delayElapsed += dt;
                if (m_delayElapsed < m_delay - 1e-6) return;
                dt = (float)(m_delayElapsed - m_delay);
                m_delayElapsed = m_delay;
            }
            Goto(m_position + dt, true);
        }

        /// <summary>Moves the tween to a position (time after its delay, over all loops) and applies it.</summary>
        internal void Goto(double position, bool fireCallbacks)
        {
            if (!m_active) return;
            if (!m_started)
            {
                m_started = true;
                Startup();
            }
            if (!m_onStartCalled && fireCallbacks)
            {
                m_onStartCalled = true;
                Call(m_onStart);
                if (!m_active) return;
            }
            if (position < 0) position = 0;
            double full = FullDuration;
            bool finished = !Infinite && position >= full - 1e-5;
            if (finished) position = full;
            m_position = position;

            int loopIndex;
            float inLoop;
            if (m_duration <= 0f)
            {
                loopIndex = Infinite ? 0 : Loops - 1;
                inLoop = 0f;
                finished = !Infinite;
            }
            else if (finished)
            {
                loopIndex = Loops - 1;
                inLoop = m_duration;
            }
            else
            {
                loopIndex = (int)Math.Floor(position / m_duration + 1e-7);
                inLoop = (float)(position - (double)loopIndex * m_duration);
                if (inLoop < 0f) inLoop = 0f;
            }
            ApplyAt(loopIndex, m_duration <= 0f ? m_duration : inLoop);
            if (!m_active) return;
            if (fireCallbacks) Call(m_onUpdate);
            if (!m_active) return;
            if (finished && !m_complete)
            {
                m_complete = true;
                if (m_sequence == null) m_playing = false;
                if (fireCallbacks) Call(m_onComplete);
                if (m_sequence == null && m_autoKill && m_active) Kill(false);
            }
            else if (!finished) m_complete = false;
        }

        /// <summary>Position inside the loop after yoyo and ease are applied, as a 0..1 factor.</summary>
        internal float EasedFactor(int loopIndex, float positionInLoop, Ease ease)
        {
            float t = m_duration <= 0f ? 1f : positionInLoop / m_duration;
            if (m_loopType == LoopType.Yoyo && (loopIndex % 2) == 1) t = 1f - t;
            return EaseCurves.Evaluate(ease, t);
        }

        internal void Kill(bool complete)
        {
            if (!m_active) return;
            if (complete && !m_complete)
            {
                bool autoKill = m_autoKill;
                m_autoKill = false;
                Goto(Infinite ? m_duration : FullDuration, true);
                m_autoKill = autoKill;
                if (!m_active) return;
            }
            m_active = false;
            m_playing = false;
            TweenManager.Remove(this);
            if (this is Sequence s) s.KillChildren();
            Call(m_onKill);
        }

        internal void Call(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal bool TargetDestroyed
        {
            get
            {
                UnityEngine.Object o = target as UnityEngine.Object;
                return (object)o != null && !o;
            }
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener() { }
    }

    /// <summary>A tweener between two values of one type, through a getter and a setter.</summary>
    internal sealed class TweenerCore<T> : Tweener
    {
        readonly DOGetter<T> m_getter;
        readonly DOSetter<T> m_setter;
        readonly Func<T, T, float, T> m_lerp;     // unclamped
        readonly Func<T, T, T> m_add;
        readonly Func<T, T, T> m_sub;
        internal Func<T, T, T> m_adjustEnd;       // (start, end) -> end, run at startup (rotation modes)
        internal T m_start, m_end, m_endSet;

        internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
                             Func<T, T, float, T> lerp, Func<T, T, T> add, Func<T, T, T> sub)
        {
            m_getter = getter;
            m_setter = setter;
            m_endSet = endValue;
            m_duration = Math.Max(0f, duration);
            m_lerp = lerp;
            m_add = add;
            m_sub = sub;
            m_ease = DOTween.defaultEaseType;
        }

        internal override void Startup()
        {
            m_start = m_getter();
            m_end = m_isRelative ? m_add(m_start, m_endSet) : m_endSet;
            if (m_adjustEnd != null) m_end = m_adjustEnd(m_start, m_end);
        }

        internal override void ApplyAt(int loopIndex, float positionInLoop)
        {
            float f = EasedFactor(loopIndex, positionInLoop, m_ease);
            T from = m_start, to = m_end;
            if (m_loopType == LoopType.Incremental && loopIndex > 0)
            {
                T change = m_sub(m_end, m_start);
                for (int i = 0; i < loopIndex; i++) { from = m_add(from, change); to = m_add(to, change); }
            }
            m_setter(m_lerp(from, to, f));
        }
    }

    public sealed class Sequence : Tween
    {
        sealed class Item
        {
            public float start;
            public Tween tween;
            public TweenCallback callback;
        }

        readonly List<Item> m_items = new List<Item>();
        float m_lastPosition = -1f;
        int m_lastLoop = -1;

        internal Sequence() { m_ease = Ease.Linear; }

        internal override void Startup() { }

        internal override void ApplyAt(int loopIndex, float positionInLoop)
        {
            float pos = EasedFactor(loopIndex, positionInLoop, m_ease) * m_duration;
            if (loopIndex != m_lastLoop) { m_lastPosition = m_lastLoop < 0 ? -1f : -1e-6f; m_lastLoop = loopIndex; }
            bool backwards = pos < m_lastPosition;
            // Children not reached yet are put back to their start (latest first, so the earliest one wins).
            for (int i = m_items.Count - 1; i >= 0; i--)
            {
                Item it = m_items[i];
                if (it.tween != null && pos < it.start + it.tween.m_delay && it.tween.m_started)
                    it.tween.Goto(0, false);
            }
            foreach (Item it in m_items.ToArray())
            {
                if (!m_active) return;
                if (it.callback != null)
                {
                    bool crossed = backwards ? false : (it.start > m_lastPosition && it.start <= pos + 1e-6f);
                    if (crossed) Call(it.callback);
                    continue;
                }
                float local = pos - it.start - it.tween.m_delay;
                if (local < 0f) continue;
                double full = it.tween.FullDuration;
                it.tween.Goto(Math.Min(local, full), true);
            }
            m_lastPosition = pos;
        }

        void Recalc()
        {
            float d = 0f;
            foreach (Item it in m_items)
                d = Math.Max(d, it.start + (it.tween == null ? 0f : it.tween.m_delay + (float)it.tween.FullDuration));
            m_duration = d;
        }

        bool Adopt(Tween t)
        {
            if (t == null || t == this || !t.m_active || t.m_sequence != null) { Debug.LogWarning("DOTween: this tween can't be added to a sequence"); return false; }
            t.m_sequence = this;
            TweenManager.Remove(t);
            return true;
        }

        internal void InsertAt(float at, Tween t)
        {
            if (!Adopt(t)) return;
            m_items.Add(new Item { start = Math.Max(0f, at), tween = t });
            Recalc();
        }

        internal void InsertCallbackAt(float at, TweenCallback cb)
        {
            m_items.Add(new Item { start = Math.Max(0f, at), callback = cb });
            Recalc();
        }

        internal float LastAppendEnd
        {
            get { return m_duration; }
        }

        internal float LastItemStart
        {
            get { return m_items.Count == 0 ? 0f : m_items[m_items.Count - 1].start; }
        }

        internal void ShiftAll(float by)
        {
            foreach (Item it in m_items) it.start += by;
            Recalc();
        }

        internal void KillChildren()
        {
            foreach (Item it in m_items)
                if (it.tween != null && it.tween.m_active)
                {
                    it.tween.m_active = false;
                    it.tween.m_playing = false;
                    it.tween.Call(it.tween.m_onKill);
                }
        }
    }

    /// <summary>Runs the free tweens once per frame on the stand-in player loop.</summary>
    internal static class TweenManager
    {
        static readonly List<Tween> s_tweens = new List<Tween>();
        static readonly Action s_tick = Tick;
        static readonly FieldInfo s_onFrame = typeof(Engine).GetField("OnFrame", BindingFlags.Static | BindingFlags.NonPublic);

        internal static int Count { get { return s_tweens.Count; } }
        internal static List<Tween> All { get { return s_tweens; } }

        internal static void Add(Tween t)
        {
            if (s_onFrame == null)
            {
                Engine.RemoveFrameCallback(s_tick);   // cannot look: re-hook, never twice
                Engine.AddFrameCallback(s_tick);
            }
            else if (!Hooked())
            {
                // First tween, or Engine.Reset dropped the frame callbacks: old tweens go, without callbacks.
                foreach (Tween old in s_tweens) { old.m_active = false; old.m_playing = false; }
                s_tweens.Clear();
                Engine.AddFrameCallback(s_tick);
            }
            s_tweens.Add(t);
        }

        internal static void Remove(Tween t) { s_tweens.Remove(t); }

        static bool Hooked()
        {
            var d = s_onFrame.GetValue(null) as Delegate;
            return d != null && Array.IndexOf(d.GetInvocationList(), (Delegate)s_tick) >= 0;
        }

        static void Tick()
        {
            foreach (Tween t in s_tweens.ToArray())
            {
                if (!t.m_active || t.m_sequence != null) continue;
                if (t.TargetDestroyed) { t.m_active = false; t.m_playing = false; s_tweens.Remove(t); continue; }
                try { t.Advance(t.m_independentUpdate ? Time.unscaledDeltaTime : Time.deltaTime); }
                catch (Exception e)
                {
                    // DOTween's safe mode: a tween whose target is gone is killed quietly.
                    Debug.LogWarning("DOTween: a tween was killed because of an error in its update: " + e.Message);
                    t.m_active = false;
                    t.m_playing = false;
                    s_tweens.Remove(t);
                }
            }
        }

        internal static int KillWhere(Func<Tween, bool> match, bool complete)
        {
            int n = 0;
            foreach (Tween t in s_tweens.ToArray())
                if (t.m_active && t.m_sequence == null && match(t)) { TweenExtensions.Kill(t, complete); n++; }
            return n;
        }
    }
}
