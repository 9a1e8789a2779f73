// Stand-in for DOTween's tween classes (DG.Tweening.Tween and DG.Tweening.Tweener): a tween's settings,
// its clock (delay, loops, ease) and its callbacks, and the tweeners that move a float, a Vector3 or a
// position along a path. Played by TweenManager on the frame loop (see DOTween.cs).
using System;
using System.Collections.Generic;
using DG.Tweening.Core.Easing;
using UnityEngine;
using UnityEngine.StandIn;

namespace DG.Tweening
{
    /// <summary>Anything that plays over time: a tweener or a sequence.</summary>
    public abstract class Tween
    {
        /// <summary>This tween's own speed factor.</summary>
        public float timeScale = 1f;

        internal bool active = true;
        internal Sequence parent;
        internal object id;
        internal object target;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease easeType;
        internal float delay;
        internal bool isIndependentUpdate;
        internal bool autoKill = true;
        internal bool isRelative;
        internal bool isPlaying = true;
        internal bool delayComplete;
        internal float elapsedDelay;
        internal bool startupDone;
        internal bool isComplete;
        internal float elapsed;
        internal int completedLoops;
        internal TweenCallback onStart;
        internal TweenCallback onPlay;
        internal TweenCallback onPause;
        internal TweenCallback onUpdate;
        internal TweenCallback onStepComplete;
        internal TweenCallback onComplete;
        internal TweenCallback onKill;

        internal Tween(Ease ease)
        {
            easeType = ease;
            TweenManager.Add(this);
        }

        /// <summary>Loops as played: infinite loops (-1) count as one inside a sequence.</summary>
        internal int PlayedLoops
        {
            get { return loops < 0 && parent != null ? 1 : loops; }
        }

        /// <summary>The length of all loops (infinite for infinite loops), without the delay.</summary>
        internal float FullDuration
        {
            get { return PlayedLoops < 0 ? float.PositiveInfinity : duration * PlayedLoops; }
        }

        /// <summary>The length it takes inside a sequence.</summary>
        internal float NestedDuration
        {
            get { return duration * (loops < 0 ? 1 : loops); }
        }

        /// <summary>Captures the start values (the first time the tween plays, after its delay).</summary>
        internal abstract void Startup();

        /// <summary>Shows the state at a position inside one loop.</summary>
        internal abstract void ApplyLoop(int loopIndex, float position);

        /// <summary>DOTween's safe mode: a tween whose target is a destroyed engine object dies.</summary>
        internal bool TargetGone()
        {
            UnityEngine.Object o = target as UnityEngine.Object;
            return !ReferenceEquals(o, null) && o == null;
        }

        /// <summary>Runs a callback of the project's; an exception is reported and play goes on.</summary>
        internal static void Call(TweenCallback callback)
        {
            if (callback == null) return;
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Host.Report(e);
            }
        }

        /// <summary>One frame of a top-level tween.</summary>
        internal void Update(float deltaTime)
        {
            if (!active || parent != null) return;
            if (TargetGone())
            {
                DoKill(false);
                return;
            }
            if (!isPlaying) return;
            float dt = deltaTime * timeScale;
            if (!delayComplete)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay) return;
                dt = elapsedDelay - delay;
                delayComplete = true;
            }
            GotoSafely(elapsed + dt);
        }

        /// <summary>
        /// Goes to a time of a top-level tween, killing it if its values can't be written (safe mode:
        /// also a setter whose object is missing, e.g. destroyed: a NullReferenceException); ends it on completion.
        /// </summary>
        private void GotoSafely(float time)
        {
            try
            {
                Goto(time);
            }
            catch (Exception e) when (e is TargetGoneException || e is NullReferenceException)
            {
                DoKill(false);
                return;
            }
            catch (Exception e)
            {
                Host.Report(e);
                DoKill(false);
                return;
            }
            if (active && isComplete && isPlaying)
            {
                if (autoKill)
                {
                    DoKill(false);
                }
                else
                {
                    isPlaying = false;
                    Call(onPause);
                }
            }
        }

        /// <summary>Goes to a time after the delay (over all loops) and raises the callbacks met on the way.</summary>
        internal void Goto(float time)
        {
            if (!startupDone)
            {
                startupDone = true;
                Startup();
                Call(onStart);
                if (!active) return;
                if (parent == null)
                {
                    Call(onPlay);
                    if (!active) return;
                }
            }
            int playedLoops = PlayedLoops;
            if (time < 0f) time = 0f;
            bool reachEnd = playedLoops >= 0 && time >= FullDuration;
            if (reachEnd) time = FullDuration;
            int prevCompleted = completedLoops;
            int loopIndex;
            float position;
            if (reachEnd)
            {
                completedLoops = playedLoops;
                loopIndex = Math.Max(0, playedLoops - 1);
                position = duration;
            }
            else if (duration <= 0f)
            {
                completedLoops = 0;
                loopIndex = 0;
                position = 0f;
            }
            else
            {
                completedLoops = (int)(time / duration);
                loopIndex = completedLoops;
                position = time - completedLoops * duration;
            }
            elapsed = time;
            bool wasComplete = isComplete;
            isComplete = reachEnd;
            ApplyLoop(loopIndex, position);
            if (!active) return;
            Call(onUpdate);
            for (int i = prevCompleted; i < completedLoops && active; i++)
            {
                Call(onStepComplete);
            }
            if (reachEnd && !wasComplete && active) Call(onComplete);
        }

        /// <summary>The eased time of a loop: yoyo loops run backwards.</summary>
        internal float EasedPosition(int loopIndex, float position, out bool backwards)
        {
            backwards = loopType == LoopType.Yoyo && loopIndex % 2 == 1;
            if (duration <= 0f) return backwards ? 0f : 1f;
            float time = backwards ? duration - position : position;
            return EaseManager.Evaluate(easeType, time, duration, 1.70158f, 0f);
        }

        internal void DoKill(bool complete)
        {
            if (!active || parent != null) return;
            if (complete) DoComplete(false);
            if (!active) return;
            active = false;
            isPlaying = false;
            TweenManager.Remove(this);
            Deactivate();
            Call(onKill);
        }

        /// <summary>Marks nested tweens dead with their sequence.</summary>
        internal virtual void Deactivate()
        {
        }

        internal void DoComplete(bool endIt)
        {
            if (!active || parent != null || PlayedLoops < 0 || isComplete) return;
            delayComplete = true;
            try
            {
                Goto(FullDuration);
            }
            catch (TargetGoneException)
            {
                DoKill(false);
                return;
            }
            catch (Exception e)
            {
                Host.Report(e);
            }
            if (!endIt || !active) return;
            if (autoKill)
            {
                DoKill(false);
            }
            else if (isPlaying)
            {
                isPlaying = false;
                Call(onPause);
            }
        }

        internal void DoPlay()
        {
            if (!active || parent != null || isPlaying || isComplete) return;
            isPlaying = true;
            if (startupDone) Call(onPlay);
        }

        internal void DoPause()
        {
            if (!active || parent != null || !isPlaying) return;
            isPlaying = false;
            Call(onPause);
        }
    }

    /// <summary>Thrown when a tween would write to a destroyed engine object (caught: the tween dies).</summary>
    internal sealed class TargetGoneException : Exception
    {
    }

    /// <summary>A tween that moves one value from its start to its end value.</summary>
    public abstract class Tweener : Tween
    {
        internal bool snapping;
        internal bool valuesSet;

        internal Tweener(object target, float duration, bool snapping) : base(DOTween.defaultEaseType)
        {
            this.target = target;
            this.duration = duration < 0f ? 0f : duration;
            this.snapping = snapping;
        }

        /// <summary>Turns it into a FROM tween: the target jumps to the given value now and tweens back to where it was.</summary>
        internal abstract void SetFrom(bool relative);

        /// <summary>Writes the value at an eased time, after some whole changes (incremental loops).</summary>
        internal abstract void ApplyValue(float eased, int increments);

        internal override void ApplyLoop(int loopIndex, float position)
        {
            bool backwards;
            float eased = EasedPosition(loopIndex, position, out backwards);
            ApplyValue(eased, loopType == LoopType.Incremental ? loopIndex : 0);
        }

        protected void CheckTarget()
        {
            if (TargetGone()) throw new TargetGoneException();
        }

        protected float Snap(float v)
        {
            return snapping ? (float)Math.Round(v) : v;
        }
    }

    /// <summary>Tweens a float through a getter and a setter (DOTween.To, one axis of a vector, alpha, sizes).</summary>
    internal sealed class FloatTweener : Tweener
    {
        private readonly Func<float> getter;
        private readonly Action<float> setter;
        private readonly float endValue;
        private float start;
        private float change;

        internal FloatTweener(object target, Func<float> getter, Action<float> setter, float endValue, float duration, bool snapping)
            : base(target, duration, snapping)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
        }

        internal override void Startup()
        {
            if (valuesSet) return;
            CheckTarget();
            start = getter();
            change = (isRelative ? start + endValue : endValue) - start;
            valuesSet = true;
        }

        internal override void SetFrom(bool relative)
        {
            CheckTarget();
            float current = getter();
            start = relative ? current + endValue : endValue;
            change = current - start;
            valuesSet = true;
            setter(Snap(start));
        }

        internal override void ApplyValue(float eased, int increments)
        {
            CheckTarget();
            setter(Snap(start + change * (increments + eased)));
        }
    }

    /// <summary>Tweens a Vector3 through a getter and a setter (positions, scales, rotations as euler angles).</summary>
    internal sealed class Vector3Tweener : Tweener
    {
        private readonly Func<Vector3> getter;
        private readonly Action<Vector3> setter;
        private readonly Vector3 endValue;
        private readonly bool shortestAngles;
        private Vector3 start;
        private Vector3 change;

        internal Vector3Tweener(object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration, bool snapping, bool shortestAngles)
            : base(target, duration, snapping)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.shortestAngles = shortestAngles;
        }

        internal override void Startup()
        {
            if (valuesSet) return;
            CheckTarget();
            start = getter();
            if (isRelative)
            {
                change = endValue;
            }
            else
            {
                change = new Vector3(endValue.x - start.x, endValue.y - start.y, endValue.z - start.z);
                if (shortestAngles) change = new Vector3(Shortest(change.x), Shortest(change.y), Shortest(change.z));
            }
            valuesSet = true;
        }

        /// <summary>An angle difference brought into -180..180, so a rotation takes the short way.</summary>
        private static float Shortest(float d)
        {
            d %= 360f;
            if (d > 180f) d -= 360f;
            else if (d < -180f) d += 360f;
            return d;
        }

        internal override void SetFrom(bool relative)
        {
            CheckTarget();
            Vector3 current = getter();
            start = relative ? new Vector3(current.x + endValue.x, current.y + endValue.y, current.z + endValue.z) : endValue;
            change = new Vector3(current.x - start.x, current.y - start.y, current.z - start.z);
            valuesSet = true;
            setter(At(0f));
        }

        private Vector3 At(float k)
        {
            return new Vector3(Snap(start.x + change.x * k), Snap(start.y + change.y * k), Snap(start.z + change.z * k));
        }

        internal override void ApplyValue(float eased, int increments)
        {
            CheckTarget();
            setter(At(increments + eased));
        }
    }

    /// <summary>Moves a position along straight lines through waypoints, at an even speed (a linear path).</summary>
    internal sealed class PathTweener : Tweener
    {
        private readonly Func<Vector3> getter;
        private readonly Action<Vector3> setter;
        private readonly Vector3[] waypoints;
        private DG.Tweening.Plugins.Core.PathCore.Path path;

        internal PathTweener(object target, Func<Vector3> getter, Action<Vector3> setter, Vector3[] waypoints, float duration)
            : base(target, duration, false)
        {
            this.getter = getter;
            this.setter = setter;
            this.waypoints = waypoints == null ? new Vector3[0] : (Vector3[])waypoints.Clone();
        }

        internal override void Startup()
        {
            if (valuesSet) return;
            CheckTarget();
            Vector3 start = getter();
            List<Vector3> points = new List<Vector3>();
            points.Add(start);
            foreach (Vector3 w in waypoints)
            {
                points.Add(isRelative ? new Vector3(start.x + w.x, start.y + w.y, start.z + w.z) : w);
            }
            path = new DG.Tweening.Plugins.Core.PathCore.Path(points.ToArray());
            valuesSet = true;
        }

        internal override void SetFrom(bool relative)
        {
        }

        internal override void ApplyValue(float eased, int increments)
        {
            CheckTarget();
            Vector3 p = path.PointAt(eased);
            if (increments != 0)
            {
                Vector3 step = path.EndToEnd;
                p = new Vector3(p.x + step.x * increments, p.y + step.y * increments, p.z + step.z * increments);
            }
            setter(p);
        }
    }
}
