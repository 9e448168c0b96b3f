// Stand-in for DOTween's Sequence (DG.Tweening): a timeline of nested tweens and intervals, with its own loops and ease.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        // One thing on the timeline: a nested tween, at its time.
        sealed class Item
        {
            public float at;
            public Tween tween;

            public float Start { get { return at + tween.delay; } }
            public float End { get { return Start + tween.FullDuration; } }
        }

        readonly List<Item> items = new List<Item>();
        float lastInsertTime;

        internal Sequence()
        {
            easeType = Ease.Linear;
        }

        /// <summary>
        /// DOTween logs an error for a tween it won't nest. Here such a tween (null, killed,
        /// already nested, or the sequence itself) is just skipped. DOTween also refuses to add to
        /// a sequence that has already started, and this stub doesn't check that.
        /// </summary>
        internal void DoInsert(float atPosition, Tween tween)
        {
            if (tween == null || !tween.active || tween.sequenceParent != null || tween == this)
            {
                return;
            }
            DOTween.Detach(tween);
            tween.sequenceParent = this;
            tween.isPlaying = true;
            if (tween.loops < 0) tween.loops = 1;
            Item item = new Item { at = atPosition, tween = tween };
            items.Add(item);
            lastInsertTime = atPosition;
            duration = Math.Max(duration, item.End);
        }

        internal void DoAppend(Tween tween)
        {
            DoInsert(duration, tween);
        }

        internal void DoJoin(Tween tween)
        {
            DoInsert(lastInsertTime, tween);
        }

        internal void DoAppendInterval(float interval)
        {
            duration += interval;
        }

        // Timeline time of a position inside a loop (Yoyo odd loops backwards, then the sequence's ease).
        float TimelineTime(int loop, double posInLoop)
        {
            return EaseManager.Evaluate(easeType, easeCurve, LoopTime(loop, posInLoop)) * duration;
        }

        protected override void ApplyRange(double from, double to, bool first, bool silent)
        {
            if (duration <= 0f)
            {
                Run(0f, 0f, first, silent);
                return;
            }
            int fromLoop = LoopIndex(from), toLoop = LoopIndex(to);
            double fromPos = from - fromLoop * (double)duration, toPos = to - toLoop * (double)duration;
            if (fromLoop == toLoop)
            {
                Run(TimelineTime(fromLoop, fromPos), TimelineTime(toLoop, toPos), first, silent);
                return;
            }
            int dir = toLoop > fromLoop ? 1 : -1;
            float loopEnd = dir > 0 ? duration : 0f, loopStart = duration - loopEnd;
            Run(TimelineTime(fromLoop, fromPos), TimelineTime(fromLoop, loopEnd), first, silent);
            for (int loop = fromLoop + dir; active; loop += dir)
            {
                float previousEnd = TimelineTime(loop - dir, loopEnd), start = TimelineTime(loop, loopStart);
                bool jumped = previousEnd != start;
                // Restart loops jump back: children return to their start without callbacks.
                if (jumped) Run(previousEnd, start, false, true);
                Run(start, TimelineTime(loop, loop == toLoop ? toPos : loopEnd), jumped, silent);
                if (loop == toLoop) break;
            }
        }

        // Moves the children from timeline time a to b; includeA also handles what sits exactly at a.
        void Run(float a, float b, bool includeA, bool silent)
        {
            bool forward = b >= a;
            for (int n = 0; n < items.Count && active; n++)
            {
                Item item = items[forward ? n : items.Count - 1 - n];
                Tween tween = item.tween;
                float start = item.Start, end = item.End;
                if (forward)
                {
                    if (b < start || a > end || (a == end && !includeA && tween.startupDone)) continue;
                    tween.DoGoto(b >= end ? tween.FullDuration : b - start, silent);
                }
                else
                {
                    if (a <= start && !includeA || a < start || b > end || !tween.startupDone && b <= start) continue;
                    tween.DoGoto(b <= start ? 0f : b - start, silent);
                }
            }
        }

        internal override void KillSilently()
        {
            base.KillSilently();
            foreach (Item item in items)
            {
                item.tween.KillSilently();
            }
        }
    }
}
