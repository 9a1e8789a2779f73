// Stand-in for DOTween's sequence (DG.Tweening.Sequence): a timeline of tweens, intervals and callbacks
// played as one tween. Parts added with Append/Join/Insert leave the frame loop and are played by the
// sequence at their place on its timeline; sequences nest.
using System;
using System.Collections.Generic;
using DG.Tweening.Core.Easing;

namespace DG.Tweening
{
    /// <summary>Tweens and callbacks placed on one timeline, played in order.</summary>
    public sealed class Sequence : Tween
    {
        private sealed class Part
        {
            internal float start;
            internal Tween tween;
            internal TweenCallback callback;
            internal bool fired;
            internal bool touched;
            internal float local;

            internal float Length
            {
                get { return tween == null ? 0f : tween.NestedDuration; }
            }
        }

        private readonly List<Part> parts = new List<Part>();
        private float lastInsertTime;
        private bool timelineStarted;
        private int curLoop;
        private float curPosition;

        internal Sequence() : base(Ease.Linear)
        {
        }

        private void AddPart(Part part)
        {
            int i = parts.Count;
            while (i > 0 && parts[i - 1].start > part.start) i--;
            parts.Insert(i, part);
        }

        /// <summary>Places a tween at a time of the timeline (its own delay shifts it further).</summary>
        internal void InsertTween(float atPosition, Tween t)
        {
            if (t == null || t == this || !t.active || t.parent != null) return;
            t.parent = this;
            TweenManager.Remove(t);
            float start = atPosition + t.delay;
            t.delay = 0f;
            t.delayComplete = true;
            t.isPlaying = true;
            AddPart(new Part { start = start, tween = t });
            lastInsertTime = atPosition;
            duration = Math.Max(duration, start + t.NestedDuration);
        }

        internal void AppendTween(Tween t)
        {
            InsertTween(duration, t);
        }

        internal void JoinTween(Tween t)
        {
            InsertTween(lastInsertTime, t);
        }

        internal void AppendGap(float interval)
        {
            if (interval > 0f) duration += interval;
        }

        internal void InsertCall(float atPosition, TweenCallback callback)
        {
            if (callback == null) return;
            AddPart(new Part { start = atPosition, callback = callback });
            duration = Math.Max(duration, atPosition);
        }

        internal override void Startup()
        {
        }

        internal override void Deactivate()
        {
            foreach (Part p in parts)
            {
                if (p.tween == null) continue;
                p.tween.active = false;
                p.tween.isPlaying = false;
                p.tween.Deactivate();
            }
        }

        /// <summary>The timeline position of a loop's position (yoyo loops run backwards; the sequence's ease shapes it).</summary>
        private float TimelineAt(int loopIndex, float position)
        {
            bool backwards = loopType == LoopType.Yoyo && loopIndex % 2 == 1;
            float p = backwards ? duration - position : position;
            // This stub always uses an overshoot of 1.70158 and a period of 0. DOTween instead
            // uses the sequence's own overshoot and period settings, whose default overshoot is
            // this same value.
            if (easeType != Ease.Linear && duration > 0f) p = EaseManager.Evaluate(easeType, p, duration, 1.70158f, 0f) * duration;
            return p;
        }

        internal override void ApplyLoop(int loopIndex, float position)
        {
            float target = TimelineAt(loopIndex, position);
            if (!timelineStarted)
            {
                timelineStarted = true;
                curLoop = 0;
                curPosition = 0f;
            }
            while (curLoop < loopIndex && active)
            {
                float loopEnd = TimelineAt(curLoop, duration);
                Move(curPosition, loopEnd);
                curLoop++;
                float loopStart = TimelineAt(curLoop, 0f);
                if (loopStart != loopEnd) Rewind();
                curPosition = loopStart;
            }
            while (curLoop > loopIndex && active)
            {
                float loopStart = TimelineAt(curLoop, 0f);
                Move(curPosition, loopStart);
                curLoop--;
                float loopEnd = TimelineAt(curLoop, duration);
                if (loopEnd != loopStart) Move(loopStart, loopEnd);
                curPosition = loopEnd;
            }
            if (!active) return;
            Move(curPosition, target);
            curPosition = target;
        }

        /// <summary>Moves the timeline: parts met going forward play in start order, going backward in reverse.</summary>
        private void Move(float from, float to)
        {
            if (to >= from)
            {
                for (int i = 0; i < parts.Count && active; i++)
                {
                    Part p = parts[i];
                    if (p.start > to) break;
                    if (p.tween == null)
                    {
                        if (p.fired) continue;
                        p.fired = true;
                        Call(p.callback);
                        continue;
                    }
                    float length = p.Length;
                    if (p.touched && p.local >= length) continue;
                    p.touched = true;
                    p.local = Math.Min(to - p.start, length);
                    p.tween.Goto(p.local);
                }
            }
            else
            {
                for (int i = parts.Count - 1; i >= 0 && active; i--)
                {
                    Part p = parts[i];
                    if (p.tween == null)
                    {
                        if (p.fired && to < p.start) p.fired = false;
                        continue;
                    }
                    if (!p.touched || p.local <= 0f || to >= p.start + p.Length) continue;
                    p.local = Math.Max(0f, to - p.start);
                    p.tween.Goto(p.local);
                }
            }
        }

        /// <summary>Back to the start of the timeline for a new loop: parts return to their start values in reverse order.</summary>
        private void Rewind()
        {
            for (int i = parts.Count - 1; i >= 0 && active; i--)
            {
                Part p = parts[i];
                if (p.tween == null)
                {
                    p.fired = false;
                    continue;
                }
                if (!p.touched || p.local <= 0f) continue;
                p.local = 0f;
                p.tween.Goto(0f);
            }
        }
    }
}
