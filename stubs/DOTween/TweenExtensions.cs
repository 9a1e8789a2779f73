// Stand-in for DOTween's control extensions (DG.Tweening.TweenExtensions): kill, play, pause and
// complete a tween, and ask whether it is alive or playing.
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        /// <summary>Kills the tween (completing it first if asked). A tween inside a sequence is controlled by its sequence.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null) t.DoKill(complete);
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null) t.DoPlay();
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null) t.DoPause();
            return t;
        }

        /// <summary>Goes to the end at once (finite loops only), raising OnComplete; killed after if it auto-kills.</summary>
        public static void Complete(this Tween t)
        {
            if (t != null) t.DoComplete(true);
        }

        /// <summary>True while alive and not paused or completed.</summary>
        public static bool IsPlaying(this Tween t)
        {
            return t != null && t.active && t.isPlaying;
        }

        /// <summary>True until killed.</summary>
        public static bool IsActive(this Tween t)
        {
            return t != null && t.active;
        }
    }
}
