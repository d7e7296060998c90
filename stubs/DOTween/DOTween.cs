// Stand-in for the DOTween tweening library's static DOTween class and its tween manager, written
// from the calls in src/: tweens run on the engine's frames (EngineRuntime.AfterUpdate), found by
// exact target or by id.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static bool IsTweening(object targetOrId)
        {
            foreach (Tween t in TweenManager.Find(targetOrId)) if (!t.complete) return true;
            return false;
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            Tween[] found = TweenManager.Find(targetOrId);
            foreach (Tween t in found) t.Kill(complete);
            return found.Length;
        }

        public static int KillAll(bool complete = false)
        {
            Tween[] all = TweenManager.All();
            foreach (Tween t in all) t.Kill(complete);
            return all.Length;
        }

        public static int Rewind(object targetOrId, bool includeDelay = true)
        {
            Tween[] found = TweenManager.Find(targetOrId);
            foreach (Tween t in found) t.Rewind(includeDelay);
            return found.Length;
        }

        public static int Restart(object targetOrId, bool includeDelay = true)
        {
            Tween[] found = TweenManager.Find(targetOrId);
            foreach (Tween t in found) t.Restart(includeDelay);
            return found.Length;
        }

        /// <summary>
        /// Pause and Play below count every tween found, even one already in that state; the
        /// library counts only the tweens whose playing state they change.
        /// </summary>
        public static int Pause(object targetOrId)
        {
            Tween[] found = TweenManager.Find(targetOrId);
            foreach (Tween t in found) t.playing = false;
            return found.Length;
        }

        public static int Play(object targetOrId)
        {
            Tween[] found = TweenManager.Find(targetOrId);
            foreach (Tween t in found) t.playing = true;
            return found.Length;
        }
    }

    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static TweenManager()
        {
            EngineRuntime.AfterUpdate += Update;
        }

        internal static void Add(Tween t) { tweens.Add(t); }

        internal static void Remove(Tween t)
        {
            t.active = false;
            tweens.Remove(t);
        }

        internal static Tween[] All()
        {
            Purge();
            return tweens.ToArray();
        }

        // The live tweens whose target is exactly targetOrId, or whose id equals it.
        internal static Tween[] Find(object targetOrId)
        {
            Purge();
            if (targetOrId == null) return new Tween[0];
            return tweens.FindAll(t => ReferenceEquals(t.target, targetOrId) || (t.id != null && Equals(t.id, targetOrId))).ToArray();
        }

        internal static int KillTarget(object target, bool complete)
        {
            Purge();
            Tween[] found = tweens.FindAll(t => ReferenceEquals(t.target, target)).ToArray();
            foreach (Tween t in found) t.Kill(complete);
            return found.Length;
        }

        internal static int PauseTarget(object target)
        {
            Purge();
            Tween[] found = tweens.FindAll(t => ReferenceEquals(t.target, target)).ToArray();
            foreach (Tween t in found) t.playing = false;
            return found.Length;
        }

        // Tweens of destroyed engine objects are dropped silently.
        static void Purge()
        {
            foreach (Tween t in tweens.ToArray()) if (t.TargetGone) Remove(t);
        }

        static void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active) continue;
                if (t.TargetGone) { Remove(t); continue; }
                try
                {
                    t.Update(t.independentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Remove(t);
                }
            }
        }

        internal static void Call(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}
