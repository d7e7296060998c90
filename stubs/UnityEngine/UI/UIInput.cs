// Stand-in for the game engine's UI event system, as the host uses it: pointer down/up/click on an
// object, then the control's own reaction (a Button's onClick, a Toggle flip), and typing into an
// InputField. Each listener's exception is logged and the others still run.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public static class UIInput
    {
        public static bool Press(GameObject go)
        {
            if (!Usable(go)) return false;
            var data = new PointerEventData { pointerPress = go };
            bool reacted = false;
            UIEvents.HostDispatch(() => reacted = Send<IPointerDownHandler>(go, h => h.OnPointerDown(data)));
            return reacted;
        }

        public static bool Release(GameObject go)
        {
            if (!Usable(go)) return false;
            var data = new PointerEventData { pointerPress = go };
            bool reacted = false;
            UIEvents.HostDispatch(() => reacted = Send<IPointerUpHandler>(go, h => h.OnPointerUp(data)));
            return reacted;
        }

        public static bool Click(GameObject go)
        {
            if (!Usable(go)) return false;
            var data = new PointerEventData { pointerPress = go };
            bool reacted = false;
            UIEvents.HostDispatch(() =>
            {
                reacted |= Send<IPointerDownHandler>(go, h => h.OnPointerDown(data));
                reacted |= Send<IPointerUpHandler>(go, h => h.OnPointerUp(data));
                reacted |= Send<IPointerClickHandler>(go, h => h.OnPointerClick(data));
                if (!Usable(go)) return;
                var s = (Selectable)go.GetComponentNoCreate(typeof(Selectable));
                if (s == null || !s.IsActive() || !s.IsInteractable()) return;
                if (s is Button b)
                {
                    b.Press();
                    reacted = true;
                }
                else if (s is Toggle t)
                {
                    bool before = t.isOn;
                    t.isOn = !before;
                    reacted |= t.isOn != before;
                }
            });
            return reacted;
        }

        public static bool Type(GameObject go, string text)
        {
            if (!Usable(go)) return false;
            var field = (InputField)go.GetComponentNoCreate(typeof(InputField));
            if (field == null || !field.IsActive() || !field.IsInteractable()) return false;
            UIEvents.HostDispatch(() =>
            {
                field.ActivateInputField();
                field.text = text;
                field.EndEdit();
            });
            return true;
        }

        static bool Usable(GameObject go) { return go != null && go.activeInHierarchy; }

        static bool Send<T>(GameObject go, Action<T> call) where T : class
        {
            bool any = false;
            foreach (Component c in go.GetComponents(typeof(T)))
            {
                if (c.destroyed || (c is Behaviour bh && !bh.isActiveAndEnabled)) continue;
                any = true;
                EngineRuntime.Guard(() => call((T)(object)c), c);
            }
            return any;
        }
    }

    // Raises the UI controls' events. While the host's input is dispatched each listener is called
    // on its own and an exception is logged; otherwise it reaches the script that set the value.
    internal static class UIEvents
    {
        static int hostDepth;

        internal static void HostDispatch(Action a)
        {
            hostDepth++;
            try { a(); }
            finally { hostDepth--; }
        }

        internal static void Raise(UnityEvent e, Object context)
        {
            if (hostDepth == 0) { e.Invoke(); return; }
            foreach (UnityAction a in e.GetListeners()) EngineRuntime.Guard(() => a(), context);
        }

        internal static void Raise<T>(UnityEvent<T> e, T arg, Object context)
        {
            if (hostDepth == 0) { e.Invoke(arg); return; }
            foreach (UnityAction<T> a in e.GetListeners()) EngineRuntime.Guard(() => a(arg), context);
        }
    }
}
