// Stand-in for the DOTween tweening library's Tween and Tweener, written from the calls in src/:
// a tween starts on the first tween update after it is made (after its delay), captures its start
// value then, runs its loops on the engine's frames and is killed at its end.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        const double Epsilon = 1e-6;

        internal object target;
        internal object id;
        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;
        internal bool autoKill = true;
        internal bool independentUpdate;
        internal bool isRelative;
        internal TweenCallback onComplete;

        internal bool active = true;
        internal bool playing = true;
        internal bool started;
        internal bool complete;
        internal float delayElapsed;
        internal double position;
        internal int completedLoops;

        internal Tween(object target, float duration)
        {
            this.target = target;
            this.duration = duration < 0f ? 0f : duration;
            TweenManager.Add(this);
        }

        // Captures the start value(s); called once, when the tween first runs.
        internal abstract void Startup();
        // Sets the target for the eased position t (0 = start, 1 = end) of the current loop.
        internal abstract void Apply(float t);
        // Incremental loops: the next loop starts where the last one ended.
        internal virtual void Increment() { }
        internal virtual void ResetIncrements() { }

        internal bool TargetGone { get { return target is UnityEngine.Object o && o == null; } }

        internal void Update(float dt)
        {
            if (!active || !playing || complete) return;
            if (delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delayElapsed < delay) return;
                dt = delayElapsed - delay;
                delayElapsed = delay;
            }
            if (!started) { started = true; Startup(); }
            position += dt;
            while (position >= duration - Epsilon)
            {
                if (loops >= 0 && completedLoops + 1 >= loops) { Finish(); return; }
                position = duration > 0f ? position - duration : 0.0;
                completedLoops++;
                if (loopType == LoopType.Incremental) Increment();
                if (duration <= 0f) break;
            }
            ApplyCurrent();
        }

        void ApplyCurrent()
        {
            float t = duration > 0f ? (float)(position / duration) : 1f;
            if (t > 1f) t = 1f;
            if (loopType == LoopType.Yoyo && completedLoops % 2 == 1) t = 1f - t;
            Apply(Eases.Evaluate(ease, t));
        }

        void Finish()
        {
            completedLoops = loops;
            position = duration;
            bool backwards = loopType == LoopType.Yoyo && (loops - 1) % 2 == 1;
            Apply(backwards ? 0f : 1f);
            complete = true;
            TweenManager.Call(onComplete);
            if (autoKill && complete) TweenManager.Remove(this);
        }

        internal void EnsureStarted()
        {
            if (started) return;
            started = true;
            delayElapsed = delay;
            Startup();
        }

        // Goes to the end and calls OnComplete (finite loops only); an infinite tween killed with
        // complete = true is set to its end value without OnComplete.
        internal void CompleteNow(bool killing)
        {
            if (!active || complete) return;
            if (TargetGone) { TweenManager.Remove(this); return; }
            EnsureStarted();
            if (loops < 0)
            {
                if (killing) Apply(1f);
                return;
            }
            if (loopType == LoopType.Incremental)
                while (completedLoops + 1 < loops) { completedLoops++; Increment(); }
            Finish();
        }

        internal void RewindNow(bool includeDelay)
        {
            if (includeDelay) delayElapsed = 0f;
            complete = false;
            if (!started) return;
            position = 0.0;
            completedLoops = 0;
            ResetIncrements();
            Apply(0f);
        }

        public void Kill(bool complete = false)
        {
            if (!active) return;
            if (complete) CompleteNow(true);
            TweenManager.Remove(this);
        }

        public void Complete() { CompleteNow(false); }

        public void Pause() { if (active) playing = false; }
        public void Play() { if (active) playing = true; }

        public void Rewind(bool includeDelay = true)
        {
            if (!active) return;
            playing = false;
            RewindNow(includeDelay);
        }

        public void Restart(bool includeDelay = true)
        {
            if (!active) return;
            RewindNow(includeDelay);
            playing = true;
        }

        public bool IsActive() { return active; }
        public bool IsPlaying() { return active && playing && !complete; }
        public float Duration(bool includeLoops = true)
        {
            if (!includeLoops) return duration;
            return loops < 0 ? float.PositiveInfinity : duration * loops;
        }
        public float Elapsed(bool includeLoops = true)
        {
            return (float)(includeLoops ? completedLoops * duration + position : position);
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener(object target, float duration) : base(target, duration) { }
    }

    // A tween of one value read and written through a getter and a setter.
    internal sealed class ValueTweener<T> : Tweener
    {
        readonly Func<T> getter;
        readonly Action<T> setter;
        readonly Func<T, T, T> add;
        readonly Func<T, T, T> sub;
        readonly Func<T, float, T> scale;
        T endValue;
        T firstStart;
        T startValue;
        T change;

        public ValueTweener(object target, Func<T> getter, Action<T> setter, T endValue, float duration,
            Func<T, T, T> add, Func<T, T, T> sub, Func<T, float, T> scale) : base(target, duration)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.add = add;
            this.sub = sub;
            this.scale = scale;
        }

        internal override void Startup()
        {
            firstStart = startValue = getter();
            if (isRelative) endValue = add(startValue, endValue);
            change = sub(endValue, startValue);
        }

        internal override void Apply(float t) { setter(add(startValue, scale(change, t))); }
        internal override void Increment() { startValue = add(startValue, change); }
        internal override void ResetIncrements() { startValue = firstStart; }
    }

    // DOLocalRotate / DORotate in the four rotate modes.
    internal sealed class RotateTweener : Tweener
    {
        readonly Transform tf;
        readonly bool local;
        readonly RotateMode mode;
        Vector3 endValue;
        Quaternion firstStart, firstEnd, startRot, endRot;
        Vector3 startEuler, firstEuler, changeEuler;

        public RotateTweener(Transform tf, Vector3 endValue, float duration, RotateMode mode, bool local) : base(tf, duration)
        {
            this.tf = tf;
            this.endValue = endValue;
            this.mode = mode;
            this.local = local;
        }

        Quaternion Current { get { return local ? tf.localRotation : tf.rotation; } set { if (local) tf.localRotation = value; else tf.rotation = value; } }
        Vector3 CurrentEuler { get { return local ? tf.localEulerAngles : tf.eulerAngles; } }

        internal override void Startup()
        {
            firstStart = startRot = Current;
            firstEuler = startEuler = CurrentEuler;
            if (isRelative && (mode == RotateMode.Fast || mode == RotateMode.FastBeyond360)) endValue += startEuler;
            firstEnd = endRot = Quaternion.Euler(endValue);
            changeEuler = endValue - startEuler;
        }

        internal override void Apply(float t)
        {
            switch (mode)
            {
                case RotateMode.Fast: Current = SlerpUnclamped(startRot, endRot, t); break;
                case RotateMode.FastBeyond360: Current = Quaternion.Euler(startEuler + changeEuler * t); break;
                case RotateMode.LocalAxisAdd: Current = startRot * Quaternion.Euler(endValue * t); break;
                default: Current = Quaternion.Euler(endValue * t) * startRot; break;
            }
        }

        internal override void Increment()
        {
            switch (mode)
            {
                case RotateMode.Fast:
                    Quaternion step = Quaternion.Inverse(startRot) * endRot;
                    startRot = endRot;
                    endRot = endRot * step;
                    break;
                case RotateMode.FastBeyond360: startEuler += changeEuler; break;
                case RotateMode.LocalAxisAdd: startRot = startRot * Quaternion.Euler(endValue); break;
                default: startRot = Quaternion.Euler(endValue) * startRot; break;
            }
        }

        internal override void ResetIncrements()
        {
            endRot = firstEnd;
            startRot = firstStart;
            startEuler = firstEuler;
        }

        // Shortest-arc rotation from a to b, t may leave [0, 1] (back eases).
        static Quaternion SlerpUnclamped(Quaternion a, Quaternion b, float t)
        {
            Quaternion d = Quaternion.Inverse(a) * b;
            if (d.w < 0f) d = new Quaternion(-d.x, -d.y, -d.z, -d.w);
            double w = Math.Min(1.0, (double)d.w);
            double half = Math.Acos(w);
            double s = Math.Sin(half);
            if (s < 1e-6) return a;
            var axis = new Vector3((float)(d.x / s), (float)(d.y / s), (float)(d.z / s));
            return a * Quaternion.AngleAxis((float)(2.0 * half * t * 180.0 / Math.PI), axis);
        }
    }

    // DOShakePosition: random offsets around the start that fade out, back at the start at the end.
    internal sealed class ShakeTweener : Tweener
    {
        readonly Transform tf;
        readonly Vector3 strength;
        readonly int vibrato;
        readonly bool snapping;
        readonly bool fadeOut;
        Vector3 start;
        Vector3[] points;

        public ShakeTweener(Transform tf, float duration, Vector3 strength, int vibrato, bool snapping, bool fadeOut) : base(tf, duration)
        {
            this.tf = tf;
            this.strength = strength;
            this.vibrato = vibrato;
            this.snapping = snapping;
            this.fadeOut = fadeOut;
        }

        internal override void Startup()
        {
            start = tf.localPosition;
            int n = Math.Max(2, (int)Math.Round(vibrato * duration));
            // The offsets come from a seed fixed by the point count and vibrato, so equal shakes
            // repeat exactly; the library draws them at random each time.
            var rng = new System.Random(n * 7919 + vibrato);
            points = new Vector3[n + 1];
            for (int i = 1; i < n; i++)
            {
                float k = fadeOut ? 1f - (float)i / n : 1f;
                var dir = new Vector3((float)(rng.NextDouble() * 2 - 1), (float)(rng.NextDouble() * 2 - 1), (float)(rng.NextDouble() * 2 - 1));
                points[i] = Vector3.Scale(dir, strength) * k;
            }
        }

        internal override void Apply(float t)
        {
            float f = Math.Max(0f, Math.Min(1f, t)) * (points.Length - 1);
            int i = Math.Min((int)f, points.Length - 2);
            Vector3 p = start + Vector3.Lerp(points[i], points[i + 1], f - i);
            if (snapping) p = new Vector3((float)Math.Round(p.x), (float)Math.Round(p.y), (float)Math.Round(p.z));
            tf.localPosition = p;
        }
    }
}
