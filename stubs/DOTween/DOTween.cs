// Stand-in for DOTween's static DOTween class (DG.Tweening): generic To/ToAlpha tweens, Sequence(), Kill/KillAll and the defaults.
using System;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// This stub has only the members shown; the real DOTween class also offers others, for example
    /// Init, Complete and Pause.
    /// </summary>
    public static class DOTween
    {
        public static Ease defaultEaseType = Ease.OutQuad;
        public static bool defaultAutoKill = true;

        /// <summary>Stub-only: how many tweens are running (free ones; nested ones belong to their sequence).</summary>
        public static int RunningCount { get { return TweenManager.Count; } }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Values.Float(getter, setter, endValue, duration);
        }

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return new TweenerCore<Vector2>(getter, setter, endValue, duration,
                (a, b, t) => new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t), (a, b) => a + b, (a, b) => a - b) { m_autoKill = defaultAutoKill };
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Values.Vector3(getter, setter, endValue, duration);
        }

        /// <summary>Tweens only the alpha of a colour, keeping the getter's current r, g, b.</summary>
        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            return Values.Float(() => getter().a, a => { Color c = getter(); c.a = a; setter(c); }, endValue, duration);
        }

        public static Sequence Sequence() { return new Sequence { m_autoKill = defaultAutoKill }; }

        /// <summary>Kills the tweens whose id or target is the given object.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            if (targetOrId == null) return 0;
            return TweenManager.KillWhere(t => Equals(t.id, targetOrId) || Equals(t.target, targetOrId), complete);
        }

        public static int KillAll(bool complete = false) { return TweenManager.KillWhere(t => true, complete); }

    }

    internal static class Values
    {
        internal static TweenerCore<float> Float(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new TweenerCore<float>(getter, setter, endValue, duration,
                (a, b, t) => a + (b - a) * t, (a, b) => a + b, (a, b) => a - b) { m_autoKill = DOTween.defaultAutoKill };
        }

        internal static TweenerCore<Vector3> Vector3(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return new TweenerCore<Vector3>(getter, setter, endValue, duration,
                UnityEngine.Vector3.LerpUnclamped, (a, b) => a + b, (a, b) => a - b) { m_autoKill = DOTween.defaultAutoKill };
        }
    }
}
