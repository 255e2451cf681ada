// Stand-in for DOTween's easing equations: maps an Ease and a 0..1 time to an eased 0..1 value (the usual Penner curves).
using System;

namespace DG.Tweening
{
    internal static class EaseCurves
    {
        /// <summary>
        /// The overshoot of the Back eases is fixed here, whereas DOTween lets SetEase pass an
        /// overshoot for each tween.
        /// </summary>
        const float Back = 1.70158f;
        const float HalfPi = (float)(Math.PI / 2);

        internal static float Evaluate(Ease ease, float t)
        {
            if (t <= 0f) return ease == Ease.INTERNAL_Zero ? 1f : 0f;
            if (t >= 1f) return 1f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - (float)Math.Cos(t * HalfPi);
                case Ease.OutSine: return (float)Math.Sin(t * HalfPi);
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return -t * (t - 2f);
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: { float u = t - 1f; return u * u * u + 1f; }
                case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : 1f + 4f * (t - 1f) * (t - 1f) * (t - 1f);
                case Ease.InQuart: return t * t * t * t;
                case Ease.OutQuart: { float u = t - 1f; return 1f - u * u * u * u; }
                case Ease.InOutQuart: return t < 0.5f ? 8f * t * t * t * t : 1f - 8f * (t - 1f) * (t - 1f) * (t - 1f) * (t - 1f);
                case Ease.InQuint: return t * t * t * t * t;
                case Ease.OutQuint: { float u = t - 1f; return 1f + u * u * u * u * u; }
                case Ease.InOutQuint: return t < 0.5f ? 16f * t * t * t * t * t : 1f + 16f * (t - 1f) * (t - 1f) * (t - 1f) * (t - 1f) * (t - 1f);
                case Ease.InExpo: return (float)Math.Pow(2, 10 * (t - 1));
                case Ease.OutExpo: return 1f - (float)Math.Pow(2, -10 * t);
                case Ease.InOutExpo: return t < 0.5f ? 0.5f * (float)Math.Pow(2, 20 * t - 10) : 1f - 0.5f * (float)Math.Pow(2, -20 * t + 10);
                case Ease.InCirc: return 1f - (float)Math.Sqrt(1 - t * t);
                case Ease.OutCirc: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
                case Ease.InOutCirc:
                    return t < 0.5f ? 0.5f * (1f - (float)Math.Sqrt(1 - 4 * t * t))
                                    : 0.5f * ((float)Math.Sqrt(1 - (2 * t - 2) * (2 * t - 2)) + 1f);
                case Ease.InElastic: return -(float)(Math.Pow(2, 10 * t - 10) * Math.Sin((t * 10 - 10.75) * (2 * Math.PI / 3)));
                case Ease.OutElastic: return (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
                case Ease.InOutElastic:
                    {
                        double c = 2 * Math.PI / 4.5;
                        return t < 0.5f ? (float)(-(Math.Pow(2, 20 * t - 10) * Math.Sin((20 * t - 11.125) * c)) / 2)
                                        : (float)(Math.Pow(2, -20 * t + 10) * Math.Sin((20 * t - 11.125) * c) / 2 + 1);
                    }
                case Ease.InBack: return t * t * ((Back + 1f) * t - Back);
                case Ease.OutBack: { float u = t - 1f; return u * u * ((Back + 1f) * u + Back) + 1f; }
                case Ease.InOutBack:
                    {
                        float s = Back * 1.525f;
                        float u = t * 2f;
                        if (u < 1f) return 0.5f * (u * u * ((s + 1f) * u - s));
                        u -= 2f;
                        return 0.5f * (u * u * ((s + 1f) * u + s) + 2f);
                    }
                case Ease.InBounce: return 1f - OutBounce(1f - t);
                case Ease.OutBounce: return OutBounce(t);
                case Ease.InOutBounce: return t < 0.5f ? 0.5f * (1f - OutBounce(1f - 2f * t)) : 0.5f * OutBounce(2f * t - 1f) + 0.5f;
                case Ease.INTERNAL_Zero: return 1f;
                case Ease.Unset: return -t * (t - 2f);   // the default ease, OutQuad
                // DOTween's Flash eases and custom curves are not straight lines; this stub gives
                // them all the linear result.
                default: return t;                        // Flash family and custom: linear
            }
        }

        static float OutBounce(float t)
        {
            if (t < 1f / 2.75f) return 7.5625f * t * t;
            if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }
}
