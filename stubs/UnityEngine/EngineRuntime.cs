// Stand-in for the game engine's player loop, written from what the scripts in src/ rely on:
// Awake/OnEnable when a component wakes, Start before its first Update, Update, FixedUpdate,
// LateUpdate, OnDisable, OnDestroy (found by reflection, private ones too), coroutines, Invoke,
// deferred Destroy, scene loading, and simulated time with a fixed frame step.
// The host drives it with Step()/RunFrames()/RunSeconds().
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineRuntime
    {
        internal class PendingInvoke
        {
            public string method;
            public float due;
            public float repeat;
        }

        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Component> allComponents = new List<Component>();
        static readonly List<(Object obj, float due)> pendingDestroys = new List<(Object, float)>();
        static readonly List<Action> endOfFrame = new List<Action>();

        /// <summary>
        /// Step hands this fixed step to Time.BeginFrame every frame, so simulated time moves by
        /// one thirtieth of a second per frame whatever the real time taken, while in Unity the
        /// frame time follows real elapsed time.
        /// </summary>
        public const float FrameStep = 1f / 30f;
        public static float FixedStep = 0.02f;
        static float fixedAccumulator;

        // Hooks for the other stand-ins (tweens, physics, networking) and the host.
        public static event Action AfterUpdate;
        public static event Action AfterFixedUpdate;
        public static event Action FrameEnd;
        public static event Action<Exception> ExceptionLogged;

        internal static Scene SceneForNewObjects;
        internal static readonly Scene DontDestroyScene = new Scene(-1, "DontDestroyOnLoad", -1);

        public static bool QuitRequested { get; internal set; }
        public static int FrameCount { get; private set; }
        internal static bool InFixedUpdate;

        internal static IEnumerable<GameObject> Roots() { return roots.Where(r => !r.destroyed).ToArray(); }
        internal static IEnumerable<Component> AllComponents() { return allComponents.Where(c => !c.destroyed).ToArray(); }
        public static IEnumerable<GameObject> RootObjects() { return Roots(); }

        // Host side: an object standing for one that the missing scene file held; like a
        // placeholder prefab it makes the children and components asked of it.
        public static GameObject NewPlaceholder(string name)
        {
            var go = new GameObject(name);
            go.isPlaceholder = true;
            return go;
        }

        // Host side: a prefab whose children and components the host gives in full, so a look-up
        // of any other finds none, as in the missing prefab, even under a placeholder.
        public static void MakeWhole(GameObject go) { go.isPlaceholder = false; go.isWhole = true; }

        internal static void AddRoot(GameObject go) { if (!go.isAsset && !roots.Contains(go)) roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { roots.Remove(go); }

        // ---- component lifetime ----

        static int deferDepth;
        static readonly List<Component> deferred = new List<Component>();

        // While a scene is built or a copy is made, components wake only when all are in place.
        internal static void BeginDeferredWake() { deferDepth++; }
        internal static void EndDeferredWake()
        {
            if (--deferDepth > 0) return;
            Component[] list = deferred.ToArray();
            deferred.Clear();
            // The engine's own components are on before any script wakes.
            foreach (Component c in list) if (!c.destroyed && !(c is MonoBehaviour)) WakeAdded(c);
            foreach (Component c in list) if (!c.destroyed && c is MonoBehaviour) WakeAdded(c);
        }

        internal static void ComponentAdded(Component c)
        {
            allComponents.Add(c);
            if (deferDepth > 0) deferred.Add(c);
            else WakeAdded(c);
        }

        static void WakeAdded(Component c)
        {
            if (c is MonoBehaviour mb && c.gameObject.activeInHierarchy) Wake(mb);
            else if (c is Behaviour b && c.gameObject.activeInHierarchy) CallEnableHook(b, true);
        }

        internal static void ComponentRemoved(Component c)
        {
            allComponents.Remove(c);
            if (c is MonoBehaviour mb) behaviours.Remove(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                behaviours.Add(mb);
                CallMessage(mb, "Awake");
                if (mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            }
            if (mb.enabled) CallMessage(mb, "OnEnable");
        }

        internal static void HierarchyActivationChanged(GameObject go, bool active)
        {
            if (go.InAssetTree) return;
            var list = new List<Component>();
            Collect(go, list);
            foreach (Component c in list)
            {
                if (c.destroyed || c.gameObject.activeInHierarchy != active) continue;
                if (c is MonoBehaviour mb)
                {
                    if (active) Wake(mb);
                    else
                    {
                        mb.StopAllCoroutines();
                        if (mb.awoken && mb.enabled) CallMessage(mb, "OnDisable");
                    }
                }
                else if (c is Behaviour b && b.enabled) CallEnableHook(b, active);
            }
        }

        static void Collect(GameObject go, List<Component> list)
        {
            list.AddRange(go.components);
            foreach (Transform child in go.transform.children.ToArray()) Collect(child.gameObject, list);
        }

        internal static void DisableComponents(GameObject go)
        {
            var list = new List<Component>();
            Collect(go, list);
            foreach (Component c in list)
            {
                if (c is MonoBehaviour mb && mb.awoken && mb.enabled && !mb.destroyed) CallMessage(mb, "OnDisable");
                else if (c is Behaviour b && !(c is MonoBehaviour) && b.enabled) CallEnableHook(b, false);
            }
        }

        internal static void EnabledChanged(Behaviour b, bool enabled)
        {
            if (b is MonoBehaviour mb)
            {
                if (enabled) Wake(mb);
                else if (mb.awoken) CallMessage(mb, "OnDisable");
            }
            else CallEnableHook(b, enabled);
        }

        internal static void CallDisable(Behaviour b)
        {
            if (b is MonoBehaviour mb) { if (mb.awoken) CallMessage(mb, "OnDisable"); }
            else CallEnableHook(b, false);
        }

        static void CallEnableHook(Behaviour b, bool enabled)
        {
            if (b is IEngineHook h) Guard(() => h.OnEngineEnable(enabled), b);
        }

        internal static void CallMessage(MonoBehaviour mb, string name)
        {
            MethodInfo m = Messages.FindMethod(mb.GetType(), name, 0);
            if (m == null) return;
            Guard(() =>
            {
                object r = m.Invoke(mb, null);
                // Any message that returns an IEnumerator is run here as a coroutine, per-frame
                // messages such as Update included, while Unity runs only some messages, such as
                // Start, as coroutines and rejects per-frame ones.
                if (r is System.Collections.IEnumerator e && mb.gameObject != null && mb.gameObject.activeInHierarchy) mb.StartCoroutine(e);
            }, mb);
        }

        internal static void CallMessage(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = Messages.FindMethod(mb.GetType(), name, 1);
            if (m == null) return;
            Guard(() =>
            {
                object r = m.Invoke(mb, new[] { arg });
                if (r is System.Collections.IEnumerator e && mb.gameObject.activeInHierarchy) mb.StartCoroutine(e);
            }, mb);
        }

        // An exception in a script is logged and the loop goes on, as in the engine.
        internal static void Guard(Action a, Object context)
        {
            try { a(); }
            catch (TargetInvocationException e) { LogException(e.InnerException ?? e, context); }
            catch (Exception e) { LogException(e, context); }
        }

        internal static void LogException(Exception e, Object context)
        {
            Debug.LogException(e, context);
            ExceptionLogged?.Invoke(e);
        }

        // ---- Destroy / Invoke ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroys.Add((obj, Time.time + Math.Max(0f, delay)));
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
        {
            mb.invokes.Add(new PendingInvoke { method = method, due = Time.time + time, repeat = repeat });
        }

        internal static void AtEndOfFrame(Action a) { endOfFrame.Add(a); }

        // ---- the frame ----

        public static void Step()
        {
            Time.BeginFrame(FrameStep);
            SceneManager.ProcessPending();

            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.started && Runnable(mb)) { mb.started = true; CallMessage(mb, "Start"); }

            fixedAccumulator += Time.deltaTime;
            int guard = 0;
            // Catch-up is capped at five fixed steps per frame, and time beyond the cap stays in
            // the accumulator for later frames; Unity bounds catch-up by its maximum allowed
            // timestep setting, not by a count of steps.
            while (fixedAccumulator >= FixedStep && guard++ < 5)
            {
                fixedAccumulator -= FixedStep;
                InFixedUpdate = true;
                foreach (MonoBehaviour mb in behaviours.ToArray())
                    if (mb.started && Runnable(mb)) CallMessage(mb, "FixedUpdate");
                Guard(() => AfterFixedUpdate?.Invoke(), null);
                InFixedUpdate = false;
                Coroutines.Resume(Coroutines.Phase.FixedUpdate);
            }

            Input.BeginFrameUpdate();
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && Runnable(mb)) CallMessage(mb, "Update");
            RunInvokes();
            Coroutines.Resume(Coroutines.Phase.Update);
            Guard(() => AfterUpdate?.Invoke(), null);
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && Runnable(mb)) CallMessage(mb, "LateUpdate");

            Coroutines.Resume(Coroutines.Phase.EndOfFrame);
            foreach (Action a in endOfFrame.ToArray()) { endOfFrame.Remove(a); Guard(a, null); }
            RunDestroys();
            Guard(() => FrameEnd?.Invoke(), null);
            Input.EndFrame();
            FrameCount++;
        }

        static bool Runnable(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enabled && mb.gameObject != null && mb.gameObject.activeInHierarchy;
        }

        static void RunInvokes()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.destroyed || mb.invokes.Count == 0) continue;
                foreach (PendingInvoke inv in mb.invokes.ToArray())
                {
                    if (inv.due > Time.time || !mb.invokes.Contains(inv)) continue;
                    if (inv.repeat > 0f) inv.due += inv.repeat; else mb.invokes.Remove(inv);
                    if (mb.gameObject.activeInHierarchy) CallMessage(mb, inv.method);
                }
            }
        }

        static void RunDestroys()
        {
            foreach (var p in pendingDestroys.ToArray())
            {
                if (p.due > Time.time) continue;
                pendingDestroys.Remove(p);
                if (!p.obj.destroyed) Guard(() => p.obj.DestroyNow(), null);
            }
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n && !QuitRequested; i++) Step();
        }

        public static void RunSeconds(float seconds)
        {
            int n = (int)Math.Ceiling(seconds / FrameStep);
            RunFrames(n);
        }

        // Runs frames until the condition holds or the limit (in simulated seconds) passes.
        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            int n = (int)Math.Ceiling(maxSeconds / FrameStep);
            for (int i = 0; i < n && !QuitRequested; i++)
            {
                if (condition()) return true;
                Step();
            }
            return condition();
        }

        // Destroys every object loaded by a scene (not those kept with DontDestroyOnLoad).
        internal static void UnloadSceneObjects()
        {
            foreach (GameObject root in roots.ToArray())
                if (root.sceneRef.handle != DontDestroyScene.handle) root.DestroyNow();
            pendingDestroys.RemoveAll(p => p.obj.destroyed);
        }

    }

    // Engine components that are not scripts but react to being enabled (colliders, cameras...).
    internal interface IEngineHook
    {
        void OnEngineEnable(bool enabled);
    }
}
