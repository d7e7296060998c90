using UnityEngine;
using UnityEngine.EventSystems;

// Press and release of a UI object as plain callbacks (the virtual trigger, jump and squat buttons).
public class EventTriggerListener : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public delegate void VoidDelegate();

    public VoidDelegate onDown;
    public VoidDelegate onUp;

    public static EventTriggerListener Get(GameObject go)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null)
        {
            listener = go.AddComponent<EventTriggerListener>();
        }
        return listener;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (onDown != null)
        {
            onDown();
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (onUp != null)
        {
            onUp();
        }
    }
}
