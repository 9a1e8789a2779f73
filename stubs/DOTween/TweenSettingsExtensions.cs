// Stand-in for DOTween's settings extensions (DG.Tweening.TweenSettingsExtensions): the chained setters
// of a tween (ease, loops, delay, update mode, id, target...), its callbacks, and the building of
// sequences (Append, Join, Insert, intervals and callbacks).
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null) t.easeType = ease;
            return t;
        }

        /// <summary>Sets the number of loops (-1 for infinite); 0 counts as 1.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t != null && !t.startupDone && t.parent == null) t.loops = loops == 0 ? 1 : (loops < 0 ? -1 : loops);
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null && !t.startupDone && t.parent == null)
            {
                t.loops = loops == 0 ? 1 : (loops < 0 ? -1 : loops);
                t.loopType = loopType;
            }
            return t;
        }

        /// <summary>Waits so many seconds before the tween starts (its start values are read after the delay).</summary>
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && !t.startupDone && t.parent == null) t.delay = delay < 0f ? 0f : delay;
            return t;
        }

        /// <summary>True: plays on unscaled time, ignoring Time.timeScale.</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            if (t != null) t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
        {
            if (t != null) t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static T SetId<T>(this T t, object id) where T : Tween
        {
            if (t != null) t.id = id;
            return t;
        }

        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            if (t != null) t.target = target;
            return t;
        }

        /// <summary>The end value is an offset from the start value.</summary>
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
        {
            if (t != null && !t.startupDone) t.isRelative = isRelative;
            return t;
        }

        /// <summary>Plays from the given value back to the current one: the target jumps to the given value now.</summary>
        public static T From<T>(this T t, bool isRelative = false) where T : Tweener
        {
            if (t != null && t.active && !t.startupDone) t.SetFrom(isRelative);
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onStart = action;
            return t;
        }

        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onPlay = action;
            return t;
        }

        public static T OnPause<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onPause = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onUpdate = action;
            return t;
        }

        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onStepComplete = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onComplete = action;
            return t;
        }

        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onKill = action;
            return t;
        }

        /// <summary>Adds a tween at the end of the sequence.</summary>
        public static Sequence Append(this Sequence s, Tween t)
        {
            if (s != null && s.active && !s.startupDone) s.AppendTween(t);
            return s;
        }

        /// <summary>Adds a tween at the same time as the last one added.</summary>
        public static Sequence Join(this Sequence s, Tween t)
        {
            if (s != null && s.active && !s.startupDone) s.JoinTween(t);
            return s;
        }

        /// <summary>Adds a tween at a time of the sequence.</summary>
        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            if (s != null && s.active && !s.startupDone) s.InsertTween(atPosition, t);
            return s;
        }

        /// <summary>Adds a wait at the end of the sequence.</summary>
        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            if (s != null && s.active && !s.startupDone) s.AppendGap(interval);
            return s;
        }

        /// <summary>Adds a callback at the end of the sequence.</summary>
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            if (s != null && s.active && !s.startupDone) s.InsertCall(s.duration, callback);
            return s;
        }

        /// <summary>Adds a callback at a time of the sequence.</summary>
        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback)
        {
            if (s != null && s.active && !s.startupDone) s.InsertCall(atPosition, callback);
            return s;
        }
    }
}
