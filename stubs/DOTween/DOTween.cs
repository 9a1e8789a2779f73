// Stand-in for DOTween's entry point (DG.Tweening.DOTween) and its delegates and enums: the static class
// the project calls to tween any value (To) and to make sequences, plus the frame loop that plays every
// live tween. Tweens are played by the engine stand-in's frame loop (UnityEngine.StandIn.Host.Ticks) and
// forgotten on Host.Resetting.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

namespace DG.Tweening
{
    /// <summary>Reads the value a tween starts from.</summary>
    public delegate T DOGetter<out T>();

    /// <summary>Writes the value a tween has reached.</summary>
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>A tween's callback (OnStart, OnComplete...).</summary>
    public delegate void TweenCallback();

    /// <summary>The easing curves the project uses (OutQuad is DOTween's default).</summary>
    public enum Ease
    {
        Linear,
        OutQuad,
        InCubic,
        OutCubic,
        OutExpo,
        OutBack
    }

    /// <summary>How a tween's loops follow each other.</summary>
    public enum LoopType
    {
        /// <summary>Each loop starts again from the start value.</summary>
        Restart,
        /// <summary>Every other loop runs backwards.</summary>
        Yoyo,
        /// <summary>Each loop goes on from where the previous ended, by the same change.</summary>
        Incremental
    }

    /// <summary>How a path tween joins its waypoints (the project uses straight lines).</summary>
    public enum PathType
    {
        Linear
    }

    /// <summary>The path's orientation mode (it only matters for look-at settings, which the project does not use).</summary>
    public enum PathMode
    {
        Full3D
    }

    /// <summary>The static entry point: tweens of any value, sequences, and kills.</summary>
    public static class DOTween
    {
        /// <summary>The ease of new tweeners that do not set one.</summary>
        public static Ease defaultEaseType = Ease.OutQuad;

        /// <summary>Tweens a float through a getter and a setter.</summary>
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new FloatTweener(null, () => getter(), v => setter(v), endValue, duration, false);
        }

        /// <summary>Tweens an int through a getter and a setter (the value is rounded at every step).</summary>
        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return new FloatTweener(null, () => getter(), v => setter((int)Math.Round(v)), endValue, duration, false);
        }

        /// <summary>A new empty sequence (played automatically, as every tween).</summary>
        public static Sequence Sequence()
        {
            return new Sequence();
        }

        /// <summary>Kills the tweens whose id or target is the given object; returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            if (targetOrId == null) return 0;
            int count = 0;
            foreach (Tween t in TweenManager.Live())
            {
                if (!t.active) continue;
                if (Equals(t.id, targetOrId) || ReferenceEquals(t.target, targetOrId))
                {
                    t.DoKill(complete);
                    count++;
                }
            }
            return count;
        }

        /// <summary>Kills every live tween; returns how many.</summary>
        public static int KillAll(bool complete = false)
        {
            int count = 0;
            foreach (Tween t in TweenManager.Live())
            {
                if (!t.active) continue;
                t.DoKill(complete);
                count++;
            }
            return count;
        }
    }

    /// <summary>The live top-level tweens and the frame loop that plays them.</summary>
    internal static class TweenManager
    {
        private static readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween t)
        {
            Hook();
            tweens.Add(t);
        }

        internal static void Remove(Tween t)
        {
            tweens.Remove(t);
        }

        internal static Tween[] Live()
        {
            return tweens.ToArray();
        }

        private static bool hooked;

        private static void Hook()
        {
            if (hooked) return;
            hooked = true;
            Host.Ticks += Tick;
            Host.Resetting += Clear;
        }

        private static void Tick()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || t.parent != null) continue;
                t.Update(t.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
            }
            tweens.RemoveAll(t => !t.active || t.parent != null);
        }

        private static void Clear()
        {
            foreach (Tween t in tweens) t.active = false;
            tweens.Clear();
            DOTween.defaultEaseType = Ease.OutQuad;
        }
    }
}
