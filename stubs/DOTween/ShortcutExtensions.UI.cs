// Stand-in for DOTween's UI module shortcuts on images (DOFade, DOFillAmount): tween an Image's alpha
// and its fill amount.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions
    {
        /// <summary>Tweens the alpha of the image's colour.</summary>
        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return new FloatTweener(target, () => target.color.a, v =>
            {
                Color c = target.color;
                c.a = v;
                target.color = c;
            }, endValue, duration, false);
        }

        /// <summary>Tweens the fill amount (the end value is kept within 0..1).</summary>
        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            if (endValue > 1f) endValue = 1f;
            else if (endValue < 0f) endValue = 0f;
            return new FloatTweener(target, () => target.fillAmount, v => target.fillAmount = v, endValue, duration, false);
        }
    }
}
