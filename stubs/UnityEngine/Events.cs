// Stand-in for the game engine's UnityEvent and UnityAction (UnityEngine.Events), written from
// the calls in src/: runtime listeners called in the order they were added, duplicates kept.
// Persistent listeners (a target object and a method name, as a scene or prefab sets them) come
// first, survive RemoveAllListeners and are copied by Instantiate onto the copied target.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        internal readonly List<(Object target, string method)> persistent = new List<(Object, string)>();
        public abstract int ListenerCount { get; }

        // Host side: a listener the missing scene or prefab file held.
        public void AddPersistentListener(Object target, string methodName) { persistent.Add((target, methodName)); }

        internal UnityAction[] PersistentCalls(object arg)
        {
            var calls = new List<UnityAction>();
            foreach (var p in persistent)
            {
                var call = p;
                calls.Add(() =>
                {
                    if (!call.target) return;
                    MethodInfo m = call.target.GetType().GetMethod(call.method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new System.Type[0], null);
                    if (m != null) { m.Invoke(call.target, null); return; }
                    foreach (MethodInfo one in call.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                        if (one.Name == call.method && one.GetParameters().Length == 1) { one.Invoke(call.target, new[] { arg }); return; }
                    throw new System.MissingMethodException(call.target.GetType().Name, call.method);
                });
            }
            return calls.ToArray();
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        /// <summary>
        /// Only the first equal delegate is removed, so a listener added twice still runs once;
        /// Unity's RemoveListener takes out every runtime call with the same target and method.
        /// </summary>
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        internal UnityAction[] GetListeners()
        {
            var all = new List<UnityAction>(PersistentCalls(null));
            all.AddRange(listeners);
            return all.ToArray();
        }
        public override int ListenerCount { get { return listeners.Count; } }
        public void Invoke()
        {
            foreach (UnityAction a in GetListeners()) a();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        /// <summary>
        /// As with the parameterless event, only the first equal delegate is removed, unlike Unity,
        /// which removes every match.
        /// </summary>
        public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        internal UnityAction<T0>[] GetListeners()
        {
            var all = new List<UnityAction<T0>>();
            foreach (var p in persistent)
            {
                var call = p;
                all.Add(arg => { foreach (UnityAction a in PersistentCallOf(call, arg)) a(); });
            }
            all.AddRange(listeners);
            return all.ToArray();
        }
        UnityAction[] PersistentCallOf((Object target, string method) call, T0 arg)
        {
            var one = new UnityEvent();
            one.persistent.Add(call);
            return one.PersistentCalls(arg);
        }
        public override int ListenerCount { get { return listeners.Count; } }
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> a in GetListeners()) a(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }
        public GameObject pointerPress { get; set; }
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
}
