// Stand-in for the game engine's coroutines and simulated time, written from the calls in src/:
// yields of null, WaitForSeconds (scaled), WaitForSecondsRealtime, WaitForEndOfFrame,
// WaitForFixedUpdate, a nested Coroutine or IEnumerator, AsyncOperation and custom instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float until = -1f;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (until < 0f) until = Time.realtimeSinceStartup + waitTime;
                if (Time.realtimeSinceStartup < until) return true;
                until = -1f;
                return false;
            }
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return predicate(); } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal IEnumerator Routine;
        internal string MethodName;
        internal bool done;
        internal Coroutines.Phase phase;
        internal float resumeAt;
        internal bool realtime;
        internal object waitingOn;
        internal int yieldFrame;
        internal int yieldFixedStep;

        internal void Stop()
        {
            done = true;
            owner?.coroutines.Remove(this);
            Coroutines.all.Remove(this);
        }
    }

    internal static class Coroutines
    {
        internal enum Phase { Update, FixedUpdate, EndOfFrame }
        internal static readonly List<Coroutine> all = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            // A null routine returns null here with no error or log; Unity's StartCoroutine throws
            // for a null routine instead.
            if (routine == null) return null;
            if (owner.gameObject == null || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, Routine = routine, MethodName = methodName };
            c.stack.Push(routine);
            owner.coroutines.Add(c);
            all.Add(c);
            Advance(c);
            return c;
        }

        // Runs the coroutine until its next yield, and records what it waits for.
        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more = false;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    EngineRuntime.LogException(e, c.owner);
                    c.Stop();
                    return;
                }
                if (c.done) return;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { c.Stop(); return; }
                    continue;
                }
                object y = top.Current;
                c.yieldFrame = Time.frameCount;
                c.yieldFixedStep = fixedSteps;
                c.waitingOn = null;
                c.phase = Phase.Update;
                c.resumeAt = 0f;
                switch (y)
                {
                    case WaitForSeconds w:
                        c.resumeAt = Time.time + w.seconds; c.realtime = false; break;
                    case WaitForEndOfFrame _:
                        c.phase = Phase.EndOfFrame; break;
                    case WaitForFixedUpdate _:
                        c.phase = Phase.FixedUpdate; break;
                    case Coroutine inner:
                        c.waitingOn = inner; break;
                    case AsyncOperation op:
                        c.waitingOn = op; break;
                    case CustomYieldInstruction custom:
                        c.waitingOn = custom; break;
                    case IEnumerator nested:
                        c.stack.Push(nested); continue;
                }
                return;
            }
        }

        static bool Ready(Coroutine c, Phase phase)
        {
            if (c.phase != phase) return false;
            if (phase == Phase.Update && c.yieldFrame == Time.frameCount) return false;
            if (phase == Phase.FixedUpdate && c.yieldFixedStep == fixedSteps) return false;
            if (c.resumeAt > 0f && Time.time < c.resumeAt) return false;
            switch (c.waitingOn)
            {
                case Coroutine inner: return inner.done;
                case AsyncOperation op: return op.isDone;
                case CustomYieldInstruction custom: return !custom.keepWaiting;
            }
            return true;
        }

        internal static int fixedSteps;

        internal static void Resume(Phase phase)
        {
            if (phase == Phase.FixedUpdate) fixedSteps++;
            foreach (Coroutine c in all.ToArray())
            {
                if (c.done) continue;
                MonoBehaviour o = c.owner;
                if (o == null || o.gameObject == null || !o.gameObject.activeInHierarchy) { c.Stop(); continue; }
                if (!Ready(c, phase)) continue;
                Advance(c);
            }
        }
    }
}
