// Stand-in for DOTween's easing functions (DG.Tweening.Core.Easing): the curves of the eases the
// project uses, by their usual formulas.
using System;

namespace DG.Tweening.Core.Easing
{
    /// <summary>Evaluates an ease: how far (0 to 1, overshooting for Back) a tween is at a time of its duration.</summary>
    public static class EaseManager
    {
        public static float Evaluate(Ease easeType, float time, float duration, float overshootOrAmplitude, float period)
        {
            if (duration <= 0f) return 1f;
            float t = time / duration;
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            switch (easeType)
            {
                case Ease.Linear:
                    return t;
                case Ease.OutQuad:
                    return -t * (t - 2f);
                case Ease.InCubic:
                    return t * t * t;
                case Ease.OutCubic:
                    t -= 1f;
                    return t * t * t + 1f;
                case Ease.OutExpo:
                    return 1f - (float)Math.Pow(2.0, -10.0 * t);
                case Ease.OutBack:
                    t -= 1f;
                    return t * t * ((overshootOrAmplitude + 1f) * t + overshootOrAmplitude) + 1f;
                default:
                    return t;
            }
        }
    }
}
