// Stand-in for DOTween's shortcut extensions on the engine's transforms (DG.Tweening.ShortcutExtensions
// and the UI module's RectTransform shortcuts): DOMove, DOLocalMove, DOScale, DORotate, DOLocalPath,
// DOAnchorPos... each a tweener whose target is the transform, reading and writing its values.
using UnityEngine;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions
    {
        // ---------------- Transform: position ----------------
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new Vector3Tweener(target, () => target.position, v => target.position = v, endValue, duration, snapping, false);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new FloatTweener(target, () => target.position.y, v =>
            {
                Vector3 p = target.position;
                p.y = v;
                target.position = p;
            }, endValue, duration, snapping);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new Vector3Tweener(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, snapping, false);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new FloatTweener(target, () => target.localPosition.x, v =>
            {
                Vector3 p = target.localPosition;
                p.x = v;
                target.localPosition = p;
            }, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new FloatTweener(target, () => target.localPosition.y, v =>
            {
                Vector3 p = target.localPosition;
                p.y = v;
                target.localPosition = p;
            }, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new FloatTweener(target, () => target.localPosition.z, v =>
            {
                Vector3 p = target.localPosition;
                p.z = v;
                target.localPosition = p;
            }, endValue, duration, snapping);
        }

        /// <summary>Moves the local position along straight lines through the waypoints, from where it is.</summary>
        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D)
        {
            // The pathType and pathMode arguments are ignored in this stub, so every path runs
            // along straight segments. DOTween itself also follows curved path types such as
            // CatmullRom.
            return new PathTweener(target, () => target.localPosition, v => target.localPosition = v, path, duration);
        }

        // ---------------- Transform: scale ----------------
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Vector3Tweener(target, () => target.localScale, v => target.localScale = v, endValue, duration, false, false);
        }

        /// <summary>Scales all three axes to the same value.</summary>
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return new FloatTweener(target, () => target.localScale.y, v =>
            {
                Vector3 s = target.localScale;
                s.y = v;
                target.localScale = s;
            }, endValue, duration, false);
        }

        // ---------------- Transform: rotation ----------------
        /// <summary>Rotates to the given euler angles the short way round.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return new Vector3Tweener(target, () => target.eulerAngles, v => target.rotation = Quaternion.Euler(v), endValue, duration, false, true);
        }

        // ---------------- RectTransform ----------------
        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return new FloatTweener(target, () => target.anchoredPosition.x, v =>
            {
                Vector2 p = target.anchoredPosition;
                p.x = v;
                target.anchoredPosition = p;
            }, endValue, duration, snapping);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return new FloatTweener(target, () => target.anchoredPosition.y, v =>
            {
                Vector2 p = target.anchoredPosition;
                p.y = v;
                target.anchoredPosition = p;
            }, endValue, duration, snapping);
        }
    }
}
