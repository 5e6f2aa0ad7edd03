// Stand-in for DOTween 1.1 (DG.Tweening): tweens, sequences and their settings, run on the engine's frame clock
// (UnityEngine.Host.Updating, Time.deltaTime). Tweens start on the update after Play().
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening.Core
{
    public abstract class ABSSequentiable
    {
    }

    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, InQuad, OutQuad, InOutQuad, InOutCubic, InBack, OutBack }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, LocalAxisAdd }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Full3D }
    public enum ScrambleMode { None }

    public abstract class Tween : ABSSequentiable
    {
        internal object target;
        internal float delay, elapsed, at;    // at: start time inside the parent sequence
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onStart, onUpdate, onComplete;
        internal bool playing, started, completed, killed, inSequence;

        internal abstract float FullDuration { get; }

        internal virtual void Startup()
        {
        }

        // applies the state `t` seconds after the start of the delay; true when finished
        internal abstract bool Update(float t);

        internal void Goto(float e)
        {
            if (completed || e < delay) return;
            if (!started)
            {
                started = true;
                Startup();
                if (onStart != null) onStart();
            }
            bool done = Update(e - delay);
            if (onUpdate != null) onUpdate();
            if (done)
            {
                completed = true;
                if (onComplete != null) onComplete();
            }
        }

        /// <summary>
        /// A tween here runs only after Play is called on it, while DOTween by default plays every
        /// new tween automatically.
        /// </summary>
        internal void Play()
        {
            if (playing || killed || inSequence) return;
            playing = true;
            DOTween.active.Add(this);
        }

        internal void Kill(bool complete)
        {
            if (killed) return;
            if (complete && !float.IsInfinity(FullDuration)) Goto(FullDuration);
            killed = true;
            DOTween.active.Remove(this);
        }
    }

    public abstract class Tweener : Tween
    {
        internal float duration;

        internal override float FullDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : delay + duration * loops; }
        }

        internal abstract void Apply(float p);
        internal abstract void SetFrom();

        internal override bool Update(float t)
        {
            bool done = duration <= 0 || (loops > 0 && t >= duration * loops);
            int k = done ? Math.Max(loops - 1, 0) : (int)(t / duration);
            float p = done ? 1f : (t - k * duration) / duration;
            if (loopType == LoopType.Yoyo && k % 2 == 1) p = 1f - p;
            Apply(Eval(ease, p) + (loopType == LoopType.Incremental ? k : 0));
            return done;
        }

        static float Eval(Ease ease, float p)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.Linear: return p;
                case Ease.InQuad: return p * p;
                case Ease.OutQuad: return p * (2f - p);
                case Ease.InOutQuad: return p < 0.5f ? 2f * p * p : 1f - 2f * (1f - p) * (1f - p);
                case Ease.InOutCubic: return p < 0.5f ? 4f * p * p * p : 1f - 4f * (1f - p) * (1f - p) * (1f - p);
                case Ease.InBack: return p * p * ((s + 1f) * p - s);
                default: return 1f + (p - 1f) * (p - 1f) * ((s + 1f) * (p - 1f) + s);    // OutBack
            }
        }
    }

    // a value read by `get` at the start, moved to `end` through `lerp` (start, end, eased position; +n for the nth
    // Incremental loop) and written by `set`
    sealed class TweenerCore<T> : Tweener
    {
        readonly DOGetter<T> get;
        readonly DOSetter<T> set;
        readonly Func<T, T, float, T> lerp;
        internal Func<T, T> fixEnd;    // end from the start value (relative rotations)
        T start, end;
        bool haveStart;

        internal TweenerCore(object target, DOGetter<T> get, DOSetter<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            this.target = target;
            this.get = get;
            this.set = set;
            this.end = end;
            this.duration = duration;
            this.lerp = lerp;
        }

        internal override void Startup()
        {
            if (!haveStart) start = get();
            if (fixEnd != null) end = fixEnd(start);
        }

        internal override void Apply(float p)
        {
            set(lerp(start, end, p));
        }

        // the target jumps to the given value now and goes back to where it was
        internal override void SetFrom()
        {
            start = end;
            end = get();
            haveStart = true;
            set(start);
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<Tween> items = new List<Tween>();
        float duration;

        /// <summary>
        /// Calling SetLoops on a Sequence changes nothing here, because FullDuration and Update
        /// ignore loops, while DOTween repeats the whole sequence.
        /// </summary>
        internal override float FullDuration
        {
            get { return delay + duration; }
        }

        internal void Add(Tween t)
        {
            t.inSequence = true;
            DOTween.active.Remove(t);
            t.at = duration;
            items.Add(t);
            duration += t.FullDuration;
        }

        internal void AddInterval(float interval)
        {
            duration += interval;
        }

        internal override bool Update(float t)
        {
            foreach (Tween item in items)
            {
                if (t >= item.at) item.Goto(t - item.at);
            }
            return t >= duration;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();

        static DOTween()
        {
            Host.Updating += Update;
            Host.Resetting += delegate
            {
                foreach (Tween t in active) t.killed = true;
                active.Clear();
            };
        }

        static void Update()
        {
            foreach (Tween t in active.ToArray())
            {
                if (t.killed) continue;
                UnityEngine.Object o = t.target as UnityEngine.Object;
                if ((object)o != null && o == null)    // the target was destroyed
                {
                    t.Kill(false);
                    continue;
                }
                t.elapsed += Time.deltaTime;
                t.Goto(t.elapsed);
                if (t.completed) t.Kill(false);
            }
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return new TweenerCore<int>(null, getter, setter, endValue, duration, (a, b, p) => (int)Math.Round(a + (b - a) * p));
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            return ForTarget(targetOrId, t => t.Kill(complete));
        }

        internal static int ForTarget(object target, Action<Tween> act)
        {
            int n = 0;
            foreach (Tween t in active.ToArray())
            {
                // Only a tween's target is compared here, while DOTween's Kill also matches tweens
                // whose id equals the argument.
                if (t.target == target && !t.killed)
                {
                    act(t);
                    n++;
                }
            }
            return n;
        }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            t.Play();
            return t;
        }

        // to the end, callbacks fired, then killed; nothing for infinite loops (or a null tween)
        public static void Complete(this Tween t)
        {
            if (t != null && !float.IsInfinity(t.FullDuration)) t.Kill(true);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Add(t);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.AddInterval(interval);
            return s;
        }

        public static T From<T>(this T t) where T : Tweener
        {
            t.SetFrom();
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStart = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops < -1 ? -1 : loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }
    }
}
