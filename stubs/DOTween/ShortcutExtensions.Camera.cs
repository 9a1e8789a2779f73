// Stand-in for DOTween's camera shortcut (DG.Tweening.ShortcutExtensions.DOOrthoSize): tweens a
// camera's orthographic size.
using UnityEngine;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions
    {
        public static Tweener DOOrthoSize(this Camera target, float endValue, float duration)
        {
            return new FloatTweener(target, () => target.orthographicSize, v => target.orthographicSize = v, endValue, duration, false);
        }
    }
}
