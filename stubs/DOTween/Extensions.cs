// Stand-in for DOTween's TweenSettingsExtensions, TweenExtensions, Sequence building and the Transform shortcuts (DG.Tweening): settings, control and DOMove/DOScale/DORotate... as the game calls them.
using System;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// The chained setters write a tween's internal fields and return the same tween, and every one
    /// of them ignores a null tween. Delay, loops and relative mode are also left unchanged once
    /// the tween has started. The Sequence builders place children at times taken from the
    /// sequence's running duration or from its last item, and they refuse a sequence that has
    /// started. The control extensions flip the active and playing flags, and they refuse tweens
    /// nested in a sequence. The Transform shortcuts wrap a getter/setter pair over the transform
    /// into a tweener whose target is that transform.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (t != null) t.m_ease = ease; return t; }
        /// <summary>Waits before starting (no effect once the tween started).</summary>
        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (t != null && !t.m_started) t.m_delay = Math.Max(0f, delay); return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { if (t != null && !t.m_started) t.m_loops = loops == 0 ? 1 : loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null && !t.m_started) { t.m_loops = loops == 0 ? 1 : loops; t.m_loopType = loopType; }
            return t;
        }
        public static T SetRelative<T>(this T t) where T : Tween { if (t != null && !t.m_started) t.m_isRelative = true; return t; }
        public static T SetRelative<T>(this T t, bool isRelative) where T : Tween { if (t != null && !t.m_started) t.m_isRelative = isRelative; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { if (t != null) t.m_independentUpdate = isIndependentUpdate; return t; }
        /// <summary>
        /// The update type is ignored, so every tween advances in the same frame callback, whereas
        /// DOTween runs Late, Fixed and Manual tweens in those updates.
        /// </summary>
        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate = false) where T : Tween { if (t != null) t.m_independentUpdate = isIndependentUpdate; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { if (t != null) t.id = id; return t; }
        /// <summary>The object DOTween.Kill(target) finds the tween by (a destroyed Unity object target kills it quietly).</summary>
        public static T SetTarget<T>(this T t, object target) where T : Tween { if (t != null) t.target = target; return t; }
        public static T SetAutoKill<T>(this T t) where T : Tween { if (t != null) t.m_autoKill = true; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { if (t != null) t.m_autoKill = autoKillOnCompletion; return t; }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.m_onComplete = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.m_onUpdate = action; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.m_onStart = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.m_onKill = action; return t; }

        // ---- sequences ----
        public static Sequence Append(this Sequence s, Tween t) { if (s != null && !s.m_started) s.InsertAt(s.LastAppendEnd, t); return s; }
        public static Sequence Join(this Sequence s, Tween t) { if (s != null && !s.m_started) s.InsertAt(s.LastItemStart, t); return s; }
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) { if (s != null && !s.m_started) s.InsertAt(atPosition, t); return s; }
        public static Sequence Prepend(this Sequence s, Tween t)
        {
            if (s == null || s.m_started || t == null) return s;
            s.ShiftAll(t.m_delay + (float)t.FullDuration);
            s.InsertAt(0f, t);
            return s;
        }
        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            if (s != null && !s.m_started) s.m_duration += Math.Max(0f, interval);
            return s;
        }
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { if (s != null && !s.m_started) s.InsertCallbackAt(s.LastAppendEnd, callback); return s; }
    }

    public static class TweenExtensions
    {
        /// <summary>Stops the tween; with complete it first jumps to the end (and calls OnComplete).</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.m_active) return;
            if (t.m_sequence != null) { Debug.LogWarning("DOTween: a tween nested in a sequence can't be killed on its own"); return; }
            t.Kill(complete);
        }

        public static void Complete(this Tween t)
        {
            if (t == null || !t.m_active || t.m_sequence != null || t.Infinite) return;
            if (!t.m_complete) t.Goto(t.FullDuration, true);
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null && t.m_active && t.m_sequence == null) t.m_playing = false;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && t.m_active && t.m_sequence == null && !t.m_complete) t.m_playing = true;
            return t;
        }

        public static bool IsActive(this Tween t) { return t != null && t.m_active; }
        public static bool IsPlaying(this Tween t) { return t != null && t.m_active && t.m_playing; }

        /// <summary>A yield instruction that waits until the tween completes or is killed.</summary>
        public static CustomYieldInstruction WaitForCompletion(this Tween t) { return new WaitForTween(t); }

        sealed class WaitForTween : CustomYieldInstruction
        {
            readonly Tween m_tween;
            public WaitForTween(Tween t) { m_tween = t; }
            public override bool keepWaiting { get { return m_tween != null && m_tween.m_active && !m_tween.m_complete; } }
        }
    }

    public static class ShortcutExtensions
    {
        static T On<T>(T tween, object target) where T : Tween { tween.target = target; return tween; }

        /// <summary>
        /// The snapping argument is ignored in this stub, unlike DOTween, which rounds the tweened
        /// values to integers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return On(Values.Vector3(() => target.position, v => target.position = v, endValue, duration), target);
        }
        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return On(Values.Float(() => target.position.y, y => { Vector3 p = target.position; p.y = y; target.position = p; }, endValue, duration), target);
        }
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return On(Values.Vector3(() => target.localPosition, v => target.localPosition = v, endValue, duration), target);
        }
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return On(Values.Float(() => target.localPosition.y, y => { Vector3 p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration), target);
        }
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return On(Values.Vector3(() => target.localScale, v => target.localScale = v, endValue, duration), target);
        }
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotation(target, endValue, duration, mode, false);
        }
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotation(target, endValue, duration, mode, true);
        }

        /// <summary>Tweens Euler angles: Fast takes the shortest way per axis, FastBeyond360 turns the full difference, the AxisAdd modes add the value.</summary>
        static Tweener Rotation(Transform target, Vector3 endValue, float duration, RotateMode mode, bool local)
        {
            DOGetter<Vector3> get = local ? (DOGetter<Vector3>)(() => target.localEulerAngles) : () => target.eulerAngles;
            DOSetter<Vector3> set = local ? (DOSetter<Vector3>)(v => target.localEulerAngles = v) : v => target.eulerAngles = v;
            TweenerCore<Vector3> t = Values.Vector3(get, set, endValue, duration);
            if (mode == RotateMode.WorldAxisAdd || mode == RotateMode.LocalAxisAdd) t.m_isRelative = true;
            else if (mode == RotateMode.Fast)
                t.m_adjustEnd = (start, end) => new Vector3(start.x + Shortest(end.x - start.x), start.y + Shortest(end.y - start.y), start.z + Shortest(end.z - start.z));
            else
                t.m_adjustEnd = (start, end) => new Vector3(start.x + (end.x - Wrap(start.x)), start.y + (end.y - Wrap(start.y)), start.z + (end.z - Wrap(start.z)));
            return On(t, target);
        }

        static float Wrap(float a) { a %= 360f; if (a < 0f) a += 360f; if (a > 359.999f) a = 0f; return a; }
        static float Shortest(float d) { d %= 360f; if (d > 180f) d -= 360f; else if (d < -180f) d += 360f; return d; }
    }
}
